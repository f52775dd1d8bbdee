/*
 * A tube-connecting minigame. Colored connectors are matched by distance against receivers of the
 * same color, and each Line is redrawn every frame as a sagging quadratic Bezier curve between its
 * two end transforms. CheckConnectorConnection takes one connector, attaches it to the first free
 * same-colored receiver within m_ClippingDistance or resets it with a failure effect, then runs
 * CheckGameEnd. Once every receiver reports connected, EndGame shows completion, removes the line
 * objects after mCompleteFxShow seconds and invokes EndMinigame after the same delay.
 */
using UnityEngine;
using System.Collections;

public class mgSerum : MinigameBasePopup
{

    public Connector[] m_RedTubeReceivers;
    public Connector[] m_GreenTubeReceivers;
    public Connector[] m_YellowTubeReceivers;

    [System.Serializable]
    public class Line
    {
        public Transform m_P1;
        public Transform m_P2;
        public LineRenderer m_LineRenderer;
        public int m_VertexCount = 20;

        /// <summary>
        /// Curve control point sits one unit below the straight midpoint, which makes the tube sag.
        /// </summary>
        Vector3 m_MiddlePointOffset = new Vector3(0, -1, 0);

        public void InitLine()
        {
            // Width and vertex count are set once per page; CalculateCurve writes exactly
            // m_VertexCount positions.
            m_LineRenderer.SetWidth(0.2f, 0.2f);
            m_LineRenderer.SetVertexCount(m_VertexCount);
        }

        public Vector3 GetMidPoint()
        {
            Vector3 _middlePoint = 0.5f * (m_P2.position - m_P1.position) + m_P1.position;
            _middlePoint += m_MiddlePointOffset;

            return _middlePoint;
        }


        public void CalculateCurve()
        {
            float _t = 0f;

            Vector3 _B = new Vector3(0, 0, 0);
            for (int i = 0; i < m_VertexCount; i++)
            {
                // t runs from 0 to 1 inclusive, so the first vertex is P1 and the last is P2; at t
                // = 0.5 the point is 0.25·P1 + 0.5·M + 0.25·P2, half a unit below the straight
                // midpoint.
                _t = i / (m_VertexCount - 1f);
                _B = (1f - _t) * (1f - _t) * m_P1.position + 2f * (1f - _t) * _t * GetMidPoint() + _t * _t * m_P2.position;
                if(m_LineRenderer != null)
                {
                    m_LineRenderer.SetPosition(i, _B);
                }
            }
        }
    }

    public Line[] m_Lines;

    public float m_ClippingDistance = 0.5f;


    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        ShowPage(0);
    }

    public override void InitPage()
    {
        // Every line is prepared before the per-frame curve updates write positions into it.
        foreach (Line l in m_Lines)
        {
            l.InitLine();
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        // Curves are rebuilt every frame so they follow moving ends.
        foreach (Line l in m_Lines)
        {
            l.CalculateCurve();
        }
    }

    public void CheckConnectorConnection(Connector _connector)
    {
        //start loop off receiver
        bool _successConnect = false;

        // The connector's color selects which receiver array it may join.
        switch (_connector.m_Type)
        {
            case Connector.Type.Red:
                foreach (Connector _connector2 in m_RedTubeReceivers)
                {
                    // The first free receiver in range wins; the break stops the search, so one
                    // drop connects to at most one receiver.
                    if (Vector3.Distance(_connector2.transform.position, _connector.transform.position) < m_ClippingDistance)
                    {
                        if (!_connector2.IsConnected)
                        {
                            //connect the ends
                            _connector2.Connect(_connector2.transform.position);
                            _connector.Connect(_connector2.transform.position);
                            _successConnect = true;
                            break;
                        }
                    }
                }
                break;
            case Connector.Type.Green:
                foreach (Connector _connector2 in m_GreenTubeReceivers)
                {
                    if (Vector3.Distance(_connector2.transform.position, _connector.transform.position) < m_ClippingDistance)
                    {
                        if (!_connector2.IsConnected)
                        {
                            //connect the ends
                            _connector2.Connect(_connector2.transform.position);
                            _connector.Connect(_connector2.transform.position);
                            _successConnect = true;
                            break;
                        }
                    }
                }
                break;
            case Connector.Type.Yellow:
                foreach (Connector _connector2 in m_YellowTubeReceivers)
                {
                    if (Vector3.Distance(_connector2.transform.position, _connector.transform.position) < m_ClippingDistance)
                    {
                        if (!_connector2.IsConnected)
                        {
                            //connect the ends
                            _connector2.Connect(_connector2.transform.position);
                            _connector.Connect(_connector2.transform.position);
                            _successConnect = true;
                            break;
                        }
                    }
                }
                break;
        }

        // A miss resets only a connector that is not already connected; a connected one is left in
        // place.
        if (!_successConnect)
        {
            if (!_connector.IsConnected)
            {
                SpawnFailedFx(_connector.transform.position);
                _connector.ResetPosition();
            }
        }
        else
        {
            SpawnWinFx(_connector.transform.position);
        }
        // Run after every attempt, successful or not.
        CheckGameEnd();
    }

    void CheckGameEnd()
    {
        // Each receiver in all three arrays must be connected; empty arrays add no condition.
        bool _finish = true;
        foreach (Connector _connector2 in m_RedTubeReceivers)
        {
            if (!_connector2.IsConnected)
            {
                _finish = false;
            }
        }

        foreach (Connector _connector2 in m_GreenTubeReceivers)
        {
            if (!_connector2.IsConnected)
            {
                _finish = false;
            }
        }

        foreach (Connector _connector2 in m_YellowTubeReceivers)
        {
            if (!_connector2.IsConnected)
            {
                _finish = false;
            }
        }


        if (_finish)
        {
            EndGame();
        }
    }

    void EndGame()
    {
        ShowComplete();
        RenneVan.AudioManager.Instance.Play(RenneVan.AudioID_Global.ui_pl_last_step);

        //remove all lines
        StartCoroutine(RemoveLineDelay(mCompleteFxShow));

        Invoke("EndMinigame", mCompleteFxShow);
    }

    IEnumerator RemoveLineDelay(float _time)
    {
        yield return new WaitForSeconds(_time);
        foreach (Line l in m_Lines)
        {
            // The GameObject holding each renderer is destroyed, not just the component.
            Destroy(l.m_LineRenderer.gameObject);
        }
    }

}
