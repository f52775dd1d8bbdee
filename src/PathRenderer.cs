/*
 * Draws a trail on the ground that follows the pointer while a path is being traced. StartPath
 * clears the line and seeds it with the two given ends, each raised by m_Height. Each Update while
 * tracing casts a ray from the pointer through InputManager's camera and appends the raised hit
 * point. EndPath stops tracing and hides the line; UpdateWalkable only changes its colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathRenderer : Singleton<PathRenderer>
{
	public LineRenderer m_Line;
	public Color m_WalkableColor = new Color(1f, 1f, 1f, 1f);
	public Color m_UnwalkableColor = new Color(1f, 0f, 0f, 1f);
	public float m_PointSpacing = 0.25f;
	public float m_Height = 0.1f;

	List<Vector3> mPoints = new List<Vector3>();
	bool bDrawing = false;

	public override void Awake()
	{
		base.Awake();
		m_Line.enabled = false;
	}

	void Update()
	{
		if (bDrawing)
		{
			Ray mRay = InputManager.Instance.m_DetectionCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit mHit;
			if (Physics.Raycast(mRay, out mHit, 500f, InputManager.s_OnClickMaskRelease))
			{
				Vector3 mPoint = mHit.point;
				mPoint.y += m_Height;
				// A point is added only after the pointer has moved more than m_PointSpacing from
				// the last one; at 0.25, a hit 0.3 away is added and one 0.2 away is skipped. The
				// first comparison is against the _To point that StartPath added.
				if (Vector3.Distance(mPoints[mPoints.Count - 1], mPoint) > m_PointSpacing)
				{
					AddPoint(mPoint);
				}
			}
		}
	}

	public void StartPath(Vector3 _From, Vector3 _To)
	{
		mPoints.Clear();
		m_Line.SetVertexCount(0);
		bDrawing = true;
		m_Line.enabled = true;
		AddPoint(_From + Vector3.up * m_Height);
		AddPoint(_To + Vector3.up * m_Height);
	}

	public void UpdateWalkable(bool _Walkable)
	{
		m_Line.material.SetColor("_Color", _Walkable ? m_WalkableColor : m_UnwalkableColor);
	}

	public void EndPath()
	{
		bDrawing = false;
		mPoints.Clear();
		m_Line.SetVertexCount(0);
		m_Line.enabled = false;
	}

	void AddPoint(Vector3 _Point)
	{
		mPoints.Add(_Point);
		m_Line.SetVertexCount(mPoints.Count);
		m_Line.SetPosition(mPoints.Count - 1, _Point);
	}
}
