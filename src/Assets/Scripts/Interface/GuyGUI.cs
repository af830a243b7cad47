/*
 * Draws the run's HUD: an energy bar, five virtual touch buttons, a pause button, and distance and
 * kill counters. It also turns screen touches into per-frame button flags that other code reads
 * through the Is* properties. Update polls touches, eases the shown energy toward the real value,
 * and fades the whole HUD out while the pause or game-over GUI is enabled. OnGUI draws in an
 * 800-unit-wide virtual space scaled to the screen, and TakeEnergy ends the run once energy
 * reaches zero.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Guy/GUI")]
public class GuyGUI : MonoBehaviour
{
    /// <summary>
    /// Fade speed in alpha per second; at 3.0 the HUD goes from fully shown to hidden in about a
    /// third of a second.
    /// </summary>
    public static readonly float TIME_SHOW_HIDE = 3.0f;

	
	public Texture2D imgJump;
	public Texture2D imgSlide;
	public Texture2D imgHit;
	public Texture2D imgMoveL;
	public Texture2D imgMoveR;
	/// <summary>
	/// Button rects are relative to joyZone and in virtual units; the F variants replace them when
	/// the flip setting is on.
	/// </summary>
	public Rect buttonJumpPosition;
	public Rect buttonSlidePosition;
	public Rect buttonHitPosition;
	public Rect buttonMoveLPosition;
	public Rect buttonMoveRPosition;
    public Texture2D imgGuiEnergy;
	public Texture2D imgEnergyLive;
	public Rect imgGuiEPos;
	public Rect imgELivePos;
	public Rect energyPosition;
    public Rect txtPos;
    public GUISkin skin;
    public GUIPause guiPause;
    public GUIGameOver guiGameOver;
	
	private Guy guy;
    private bool buttonJump;
    private bool buttonSlide;
    private bool buttonHit;
    private bool buttonMoveL;
    private bool buttonMoveR;
	/// <summary>
	/// Read once in Start from the profile, it picks between the normal and F rects for both
	/// drawing and hit testing.
	/// </summary>
	private bool flipVirtualControl;

    private int countKilledZombie;
    /// <summary>
    /// Countdown to the next reread of the kill count; starting at zero makes the first Update read
    /// it at once.
    /// </summary>
    private float timeCointKilledZombie = 0.0f;
	

    public void Start()
    {
        // Distance is measured along z from this point, so the counter starts at 0.
        firstDistance = transform.position;
        flipVirtualControl = PlayerPrefs.GetInt(DatasProfile.FLIP_VIRTUAL_CONTROL) != 0 ? true : false;
    }


    public void OnGUI()
    {
		if(null == guy)
			guy = GetComponent<Guy>();

        // Once the fade has nearly finished, nothing is drawn, not even the pause button.
        if (colorAlfaCount <= 0.01f)
            return;


        // Layout is authored for an 800-unit-wide screen and scaled uniformly; at 1600 pixels wide
        // c is 2, so a rect at x 100 lands on pixel 200.
        float c = Screen.width / 800.0f;
        GUI.matrix = Matrix4x4.Scale( new Vector3( c, c, 1 ) );
        GUI.depth = 50;

        Rect pos = energyPosition;
        // The group clips the live texture to a share of the bar; with width 200 and visibleEnergy
        // 0.5, only the left 100 units show.
        pos.width *= visibleEnergy;

        Color clr = Color.white;
        clr.a = 1.0f * colorAlfaCount;
        GUI.color = clr;

		GUI.DrawTexture(imgGuiEPos,imgGuiEnergy);
		GUI.BeginGroup(pos);
		GUI.DrawTexture(imgELivePos,imgEnergyLive);
		GUI.EndGroup();
		
        // Pins the control zone to the bottom of the scaled screen: on 1600x900, c is 2 and the
        // virtual height is 450, so a zone 150 high gets y 300. CheckControlerButton uses this
        // value in Update.
        joyZone.y = Screen.height / c - joyZone.height;
		GUI.BeginGroup(new Rect(joyZone.x,joyZone.y,joyZone.width,joyZone.height));

       	// A touched button is drawn at buttonAlfaOn and an idle one at buttonAlfa, both scaled by
       	// the fade.
       	clr.a = (buttonJump ? buttonAlfaOn : buttonAlfa) * colorAlfaCount;
		GUI.color = clr;
        GUI.DrawTexture(flipVirtualControl ? buttonJumpPositionF : buttonJumpPosition, imgJump);

    		clr.a = (buttonSlide ? buttonAlfaOn : buttonAlfa) * colorAlfaCount;
			GUI.color = clr;
		    GUI.DrawTexture(flipVirtualControl ? buttonSlidePositionF : buttonSlidePosition, imgSlide);

			clr.a = (buttonHit ? buttonAlfaOn : buttonAlfa) * colorAlfaCount;
			GUI.color = clr;
			GUI.DrawTexture(flipVirtualControl ? buttonHitPositionF : buttonHitPosition, imgHit);
			
			clr.a = (buttonMoveL ? buttonAlfaOn : buttonAlfa) * colorAlfaCount;
			GUI.color = clr;
			GUI.DrawTexture(flipVirtualControl ? buttonMoveLPositionF : buttonMoveLPosition, imgMoveL);
			
			clr.a = (buttonMoveR ? buttonAlfaOn : buttonAlfa) * colorAlfaCount;
			GUI.color = clr;
			GUI.DrawTexture(flipVirtualControl ? buttonMoveRPositionF : buttonMoveRPosition, imgMoveR);
				
		GUI.EndGroup();

        GUI.skin = pauseSkin;
        GUI.color = Color.white;
        if (GUI.Button(imgPausePos, imgPause))
        {
            Pause();
        }


        GUI.skin = skin;
        clr = Color.black;
        clr.a = 1.0f * colorAlfaCount;

        GUI.color = clr;
        // Rotation is applied last, so only the two counter labels are tilted 6 degrees about the
        // top-left corner.
        GUIUtility.RotateAroundPivot(6.0f, Vector2.zero);
        GUI.Label(txtPos, string.Format(" {0}", (int)(transform.position.z - firstDistance.z))); 
        GUI.Label(txtKilledZombie, string.Format(" {0}", countKilledZombie));  
    }


    public void Update()
    {
        // The kill count is reread from the profile every half second rather than every frame.
        if (timeCointKilledZombie <= 0.0f)
        {
            countKilledZombie = PlayerPrefs.GetInt(DatasProfile.SPLATTE_COUNT_CURENT);
            timeCointKilledZombie = 0.5f;
        }
        else
        {
            timeCointKilledZombie -= Time.deltaTime;
        }


        // Touch flags are rebuilt before anything else in this frame reads them.
        TouchEvents();
        CalculateEnergyLevel();

       
        // Escape pauses only while the guy is alive.
        if (Input.GetKeyDown(KeyCode.Escape) && !this.gameObject.GetComponent<Guy>().IsDie)
        {
            Pause();
        }


        // The HUD fades out while either overlay is enabled and fades back in once both are off.
        if (guiGameOver.enabled || guiPause.enabled)
        {
            colorAlfaCount = Mathf.Clamp(colorAlfaCount -= Time.deltaTime * TIME_SHOW_HIDE, 0, 1);
        }
        else
        {
            colorAlfaCount = Mathf.Clamp(colorAlfaCount += Time.deltaTime * TIME_SHOW_HIDE, 0, 1);
        }
    }


    public float buttonAlfa = 0.25f;
    public float buttonAlfaOn = 1.0f;
    /// <summary>
    /// energy is the real value, from 1.0 for full; visibleEnergy trails it so the bar moves
    /// smoothly.
    /// </summary>
    private float energy = 1.0f;
    private float visibleEnergy = 1.0f;

    public Rect joyZone;
    public Rect buttonJumpPositionF;
	public Rect buttonSlidePositionF;
	public Rect buttonHitPositionF;
	public Rect buttonMoveLPositionF;
	public Rect buttonMoveRPositionF;
	

    public bool IsMoveL
    {
        get { return buttonMoveL; }
    }

    public bool IsMoveR
    {
        get { return buttonMoveR; }
    }

    public bool IsSlide
    {
        get { return buttonSlide; }
    }

    public bool IsHit
    {
        get { return buttonHit; }
    }

    public bool IsJump
    {
        get { return buttonJump; }
    }

    /// <summary>
    /// Whole units travelled along z since Start, truncated toward zero.
    /// </summary>
    public int Distance
    {
        get { return (int)(transform.position.z - firstDistance.z); }
    }

    #region GUI
    public Rect txtKilledZombie;
    public Texture2D imgPause;
    public Rect imgPausePos;
    public GUISkin pauseSkin;

    private Vector3 firstDistance = Vector3.zero;
    private float colorAlfaCount = 1.0f;


    /// <summary>
    /// Every call that leaves energy at or below zero sends StopGame to this object and GameOver to
    /// the game-over GUI.
    /// </summary>
    public void TakeEnergy(float v)
    {
        energy -= v;
        if (energy <= 0.0f)
        {
            this.gameObject.SendMessage("StopGame", Vector3.zero);

            guiGameOver.SendMessage("GameOver", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Flags are cleared each frame, so a button reads true only while a touch is on it. Each touch
    /// lights at most one button, tested in the order move left, move right, hit, slide, jump. A
    /// button already lit by an earlier touch is skipped, so the touch can fall through to the next
    /// one.
    /// </summary>
    private void TouchEvents()
    {
        buttonJump = false;
        buttonHit = false;
        buttonSlide = false;
        buttonMoveL = false;
        buttonMoveR = false;

        Vector2 pos;
        Touch t;
        for (int i = 0; i < Input.touchCount; ++i)
        {
            t = Input.GetTouch(i);

            pos = t.position;
            // Touch y counts up from the bottom but GUI y counts down from the top, so it is
            // flipped before testing.
            pos.y = Screen.height - pos.y;
            if (!buttonMoveL)
            {
                if (buttonMoveL = CheckControlerButton(flipVirtualControl ? buttonMoveLPositionF : buttonMoveLPosition, pos))
                    continue;
            }

            if (!buttonMoveR)
            {
                if (buttonMoveR = CheckControlerButton(flipVirtualControl ? buttonMoveRPositionF : buttonMoveRPosition, pos))
                    continue;
            }

            if (!buttonHit)
            {
                if (buttonHit = CheckControlerButton(flipVirtualControl ? buttonHitPositionF : buttonHitPosition, pos))
                    continue;
            }

            if (!buttonSlide)
            {
                if (buttonSlide = CheckControlerButton(flipVirtualControl ? buttonSlidePositionF : buttonSlidePosition, pos))
                    continue;
            }

            if (!buttonJump)
            {
                if (buttonJump = CheckControlerButton(flipVirtualControl ? buttonJumpPositionF : buttonJumpPosition, pos))
                    continue;
            }
        }
    }

    private void CalculateEnergyLevel()
    {
        // Closes deltaTime*2 of the gap each frame, about 3% at 60 fps, so the bar slides rather
        // than jumps.
        visibleEnergy = Mathf.Lerp(visibleEnergy, energy, Time.deltaTime * 2.0f);
    }

    private void Pause()
    {
        guiPause.SendMessage("Pause", SendMessageOptions.DontRequireReceiver);
    }


    /// <summary>
    /// Repeats the OnGUI layout in pixels: it offsets by the control zone, then scales by the same
    /// width/800 factor, so a touch is tested against where the button was drawn.
    /// </summary>
    private bool CheckControlerButton(Rect button, Vector2 v)
    {
        button.x += joyZone.x;
        button.y += joyZone.y;

        float sc = Screen.width / 800.0f;

        button.x *= sc;
        button.y *= sc;
        button.width *= sc;
        button.height *= sc;
        return button.Contains(v);
    }



    #endregion


}
