/// <summary>
/// Render queue modifier.
/// </summary>



using UnityEngine;






public class RenderQueueModifier : MonoBehaviour
{
//Array of render lists

public RenderersList[] m_RenderersLists;

[System.Serializable]
public class RenderersList
{
	//Render queu value

	public int m_Value;

	//List of renderers

	public Renderer[] m_Renderers;
}


	//MonoBehaviour functions===========================

	private void OnEnable()
	{
        //Iterate all sepparated lists

		foreach (RenderersList p_list in m_RenderersLists)
		{
            //Iterates renderers and assigns renderer queue values

			foreach (Renderer p_renderer in p_list.m_Renderers)
			{
				p_renderer.material.renderQueue = p_list.m_Value;
			}
		}
	}
}
