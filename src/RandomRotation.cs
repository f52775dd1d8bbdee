using UnityEngine;



public class RandomRotation : MonoBehaviour
{
//Maximum and minimum rotation values

public float m_RotationRange;


//Rotation toggles

public bool m_RandomRotX;


public bool m_RandomRotY;


public bool m_RandomRotZ;

//Rotation values

private float m_ValueX;


private float m_ValueY;


private float m_ValueZ;

//Game entity

private Transform m_Transform;


	//MonoBehaviour functions=========================
	
	private void Awake()
	{
		m_Transform = gameObject.transform;
	}


	private void OnEnable()
	{
		//Random value in x-axis
            
		if(m_RandomRotX)
		{
			m_ValueX = Random.Range(-m_RotationRange, m_RotationRange);
		}
           
        //Random value in y-axis
            
        if(m_RandomRotY)
        {
	        m_ValueY = Random.Range(-m_RotationRange, m_RotationRange);
        }
            
        //Random value in z-axis
            
		if(m_RandomRotZ)
		{
			m_ValueZ = Random.Range(-m_RotationRange, m_RotationRange);
		}
            
        //Applies the rotation

        m_Transform.localRotation = Quaternion.Euler(m_ValueX, m_ValueY, m_ValueZ);

	}

}
