/*
 * Runs a scratch-off minigame in which the player reveals a bandage by rubbing it with the mouse.
 * InitPage keeps the sprite's own texture as m_Original and makes the sprite draw a nearly
 * transparent copy, m_Output, in its place. While the left button is held, Update raycasts onto
 * the bandage's collider and TextureCoordinates turns the hit point into texel coordinates.
 * Scratch then stamps the mask there, copying original texels into m_Output and counting each
 * newly revealed texel. When the revealed share passes m_PercentToComplete, the real bandage is
 * swapped for m_BandageFake and the game ends.
 */
using RenneVan;
using UnityEngine;
using UnityEngine.UI;

public class mgBandages : MinigameBasePopup
{
	private bool m_ScratchComplete = false;
	public Transform m_Bandage;
	public GameObject m_BandageFake;
	public SpriteRenderer m_Sprite;
	public BoxCollider m_Collider;
	public Texture2D m_ScratchMask;
	public LayerMask m_LayerMask;
	public float m_PercentToComplete = 0.9f;

	private Texture2D m_Original;
	private Texture2D m_Output;
	private int m_TotalPixels;
	private int m_PixelsScratched;
	private float m_ScratchedPerc;

    private Ray m_ScreenRay;
    private RaycastHit m_HitInfo;
	
	#region STATUS_METHODS
	protected override void Start()
	{
		base.Start();

		ShowPage(0);
	}
	
	public override void InitPage()
	{
		m_ScratchComplete = false;
		
		// init bandage...
		m_BandageFake.SetActive(false);
		m_Bandage.gameObject.SetActive(true);
		
		m_Original = m_Sprite.sprite.texture;
		// The total is width times height of the sprite texture, which must be CPU-readable for
		// GetPixels to work.
		m_TotalPixels = m_Original.GetPixels().Length;
		
		m_PixelsScratched = 0;
		
		Color[] pixels = new Color[m_TotalPixels];
		for (int i = 0; i < pixels.Length; i++) 
			pixels[i] = new Color(0f, 0f, 0f, 0.01f);
		
		m_Output = new Texture2D(m_Original.width, m_Original.height);
		m_Output.SetPixels(pixels);
		m_Output.Apply();
		
		MaterialPropertyBlock matPropertyBlock = new MaterialPropertyBlock();
		// The property block overrides _MainTex, so the renderer draws m_Output instead of the
		// sprite's texture.
		matPropertyBlock.AddTexture("_MainTex", m_Output);
		m_Sprite.SetPropertyBlock(matPropertyBlock);
	}

	protected override void Update()
	{
		if (Input.GetMouseButton(0))
		{
			m_ScreenRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(m_ScreenRay, out m_HitInfo, 1000.0f, m_LayerMask))
			{
				// Only a collider whose object is named "Bandage" is scratched, even among layers
				// the mask lets through.
				if (m_HitInfo.collider.name == "Bandage")
				{
					Scratch(TextureCoordinates(m_HitInfo.point));
				}
			}
		}

		if (!m_ScratchComplete)
		{
			CheckPercentage();
		}
	}

	// where _coords is the pixel position of the raycast hit point on the texture
	private void Scratch(Vector2 _coords)
	{
        if(!AudioManager.Instance.IsPlaying(AudioID_Global.mg01_pl_swipe)){
            AudioManager.Instance.Play(AudioID_Global.mg01_pl_swipe);
        }

		int middleX = m_ScratchMask.width / 2;
		int middleY = m_ScratchMask.height / 2;
		
		for (int x = 0; x < m_ScratchMask.width; x++) 
		{
			for (int y = 0; y < m_ScratchMask.height; y++) 
			{
				// Only pure-black mask texels act as the brush; every other colour is skipped.
				if (m_ScratchMask.GetPixel(x, y) != Color.black) {
					continue;
				}
				
				// The mask is centred on the hit texel: with a 32-wide mask, middleX is 16, so at
				// hit x = 100 mask column 0 lands on texel 84.
				int pixelX = (int)_coords.x + (x - middleX);
				int pixelY = (int)_coords.y + (y - middleY);
				
				if ((pixelX >= 0 && pixelX < m_Output.width) && (pixelY >= 0 && pixelY < m_Output.height)) 
				{
					Color p = m_Output.GetPixel(pixelX, pixelY);
					// A texel that already matches the original is left alone and not counted
					// again.
					if (p != m_Original.GetPixel(pixelX, pixelY)) 
					{
						m_Output.SetPixel(pixelX, pixelY, m_Original.GetPixel(pixelX, pixelY));
						m_PixelsScratched++;
					}
				}
			}
		}
		
		// Apply uploads every SetPixel from this stroke to the GPU in a single call.
		m_Output.Apply();
		
		m_ScratchedPerc = (float)m_PixelsScratched / (float)m_TotalPixels;
	}

	private Vector2 TextureCoordinates(Vector3 i_Point)
	{
		Vector3 o_Scale = m_Bandage.lossyScale;
		float o_Width = m_Collider.size.x * o_Scale.x;
		float o_Height = m_Collider.size.y * o_Scale.y;
		
		// Finds the collider's bottom-left corner in world space, treating the collider as centred
		// on m_Bandage and not rotated.
		Vector3 o_Pos = m_Bandage.position - Vector3.right * o_Width / 2 - Vector3.up * o_Height / 2;
		Vector3 o_Dir = i_Point - o_Pos;
		
		// Example: a 2-unit-wide collider on a 256-texel texture, hit 0.5 units right of the left
		// edge, gives x = 0.25 × 256 = 64.
		o_Dir.x = (o_Dir.x / o_Width) * m_Original.width;
		o_Dir.y = (o_Dir.y / o_Height) * m_Original.height;
		
		return new Vector2(o_Dir.x, o_Dir.y);
	}

	private void CheckPercentage()
	{
		// The test is strict, so at 0.9 exactly 90% revealed does not yet finish.
		if (m_ScratchedPerc > m_PercentToComplete)
		{
			m_ScratchComplete = true;
			RevealAll();
		}
	}

	private void RevealAll()
	{
		AudioManager.Instance.Play(AudioID_Global.mg01_pl_bandage);
		m_BandageFake.SetActive(true);
		m_Bandage.gameObject.SetActive(false);

		EndGame();
	}

	private void EndGame()
	{
		// End this mini game...
		ShowComplete();

		AudioManager.Instance.Play(AudioID_Global.ui_pl_last_step);
		// EndMinigame is called after the base class's mCompleteFxShow delay.
		Invoke("EndMinigame", mCompleteFxShow);
	}
	#endregion
}
