/*
 * Shows an online leaderboard with three tabs, and first asks for a player name if none is saved.
 * With a name, CheckList sends one request per tab in turn. CheckTheBest either reads the list or
 * submits the local best when it beats the last value submitted, and AddToList parses each reply
 * into that tab's list. The player's own row blinks, touch drags scroll with decaying momentum,
 * and disabling saves the name and tab, clears the lists and stops pending requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighScore : MonoBehaviour
{
    public static readonly string[] BOOKMARK_LIST = { "Highway", "Prison", "Falling" };
    /// <summary>
    /// One width option per toolbar tab, matching the three entries in BOOKMARK_LIST.
    /// </summary>
    public static readonly GUILayoutOption[] BOOKMARK_LIST_OPTIONS = {   GUILayout.MaxWidth(300),
                                                                        GUILayout.MaxWidth(300),
                                                                        GUILayout.MaxWidth(300),
                                                                    };

    private const string http = "http://www.leaderboard.example/lb/zdr/";

    public Texture2D colorA;
    public Texture2D colorB;
    public Texture2D bgImage;
    public GUISkin skin;
    public Color selectColor;
    public Color tableColor;
    /// <summary>
    /// The finger currently dragging the list, or null when none is.
    /// </summary>
    private TouchId touch;

    private string texUserName;
    private int selectedList;
    /// <summary>
    /// One list per tab, indexed like BOOKMARK_LIST. AddToList fills them and OnDisable empties
    /// them, so enabling again does not duplicate rows.
    /// </summary>
    private List<Score>[] scoreList = new List<Score>[3];
    private Vector2 listPosition = Vector2.zero;
    private bool noUserName = true;
    /// <summary>
    /// Last value submitted per tab, used to find the player's own row.
    /// </summary>
    private int[] bestVal = new int[3];
    /// <summary>
    /// Per-frame scroll step, which keeps decaying after the finger stops.
    /// </summary>
    private Vector2 deltaPos = Vector2.zero;



    #region Unity
    public void Awake()
    {
        scoreList[0] = new List<Score>();
        scoreList[1] = new List<Score>();
        scoreList[2] = new List<Score>();

        // Restores the last tab viewed; the toolbar only yields 0 to 2, which index scoreList.
        selectedList = PlayerPrefs.GetInt(DatasProfile.LAST_LIST_SELECTED);
    }

    public void OnEnable()
    {
        texUserName = PlayerPrefs.GetString(DatasProfile.USER_NAME, null);

        // With no stored name, a default is offered and the name form is shown instead of the
        // table.
        if (texUserName == null || texUserName.Length < 1)
        {
            texUserName = "player";
            noUserName = true;
        }
        else
        {
            noUserName = false;
        }

        // Button's static lock is held while this screen is open and released in OnDisable.
        Button.lockButtnos = true;

        TakeBestVal();
        if (!noUserName)
        {
            StartCoroutine(CheckList());
        }
    }





    public void OnDisable()
    {
        Button.lockButtnos = false;

        string chek = PlayerPrefs.GetString(DatasProfile.USER_NAME, null);
        if (!noUserName)
        {
            if (chek != null || chek.Length > 1)
            {
                if (chek != texUserName)
                {
                    PlayerPrefs.SetString(DatasProfile.USER_NAME, texUserName);
                }
            }
        }

        PlayerPrefs.SetInt(DatasProfile.LAST_LIST_SELECTED, selectedList);


        // Lists are emptied and running requests stopped, so the next OnEnable starts from a fresh
        // fetch.
        scoreList[0].Clear();
        scoreList[1].Clear();
        scoreList[2].Clear();
        StopAllCoroutines();
    }



    public void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position, 0.3f);
    }



    public void OnGUI()
    {
        // Same 800-unit virtual layout as the other GUIs, scaled by screen width.
        GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / 800.0f, Screen.width / 800.0f, 1));
        GUI.depth = 1;
        GUI.skin = skin;

        GUI.DrawTexture(new Rect(-10, -10, 810, 900), bgImage);

        Score sc = null;
        if (noUserName)
        {
            GUI.BeginGroup(new Rect(170, 115, 550, 350));
            GUILayout.BeginVertical(GUILayout.MaxWidth(550), GUILayout.MinWidth(550));                                 
            GUILayout.Label("if you change your name later,\nthe scores under a new name \nwill only appear after you \nimprove your current best score", GUILayout.MaxWidth(700));
            GUILayout.Label(" ", GUILayout.MaxWidth(550));

            GUILayout.BeginHorizontal(GUILayout.MaxWidth(550),GUILayout.MinWidth(550));
            texUserName = GUILayout.TextField(texUserName, GUILayout.MaxWidth(150),GUILayout.MinWidth(150));                  
            // CheckText runs on every GUI pass, so disallowed characters vanish as they are typed.
            texUserName = CheckText(texUserName);                                                                        
            if (GUILayout.Button("Submit",GUILayout.MaxWidth(150), GUILayout.MinWidth(150)))
            {
                // Submitting saves the name and starts the fetch; the table replaces the form on
                // the next pass.
                noUserName = false;
                PlayerPrefs.SetString(DatasProfile.USER_NAME, texUserName);                                                     
                StartCoroutine(CheckList());
            }
            if (GUILayout.Button("Exit",GUILayout.MaxWidth(150), GUILayout.MinWidth(150)))
            {
                // Disabling the component closes the screen through OnDisable.
                enabled = false;
            }


            GUILayout.EndHorizontal();

           
            
            GUILayout.EndVertical();
            GUI.EndGroup();
        }
        else
        {
            
            GUI.BeginGroup(new Rect(20, 20, 780, 400));
            GUILayout.BeginHorizontal(GUILayout.MaxWidth(760), GUILayout.MinWidth(760));
            texUserName = GUILayout.TextField(texUserName,GUILayout.MaxWidth(180), GUILayout.MinWidth(180));
            texUserName = CheckText(texUserName);
            selectedList = GUILayout.Toolbar(selectedList, BOOKMARK_LIST, BOOKMARK_LIST_OPTIONS);
            if (GUILayout.Button("Exit",GUILayout.MaxWidth(100), GUILayout.MinWidth(100)))
            {
                enabled = false;
            }
            GUILayout.EndHorizontal();

            listPosition = GUILayout.BeginScrollView(listPosition, GUILayout.MaxWidth(750), GUILayout.MaxHeight(320), GUILayout.MinWidth(750)); 
            List<Score> list = scoreList[selectedList]; 
            // Rows alternate between colorA and colorB; each pass starts from colorA so the
            // stripes stay in place.
            GUI.skin.box.normal.background = colorA;

            for (int i = 0, l = list.Count; i < l; ++i)
            {
                sc = list[i];
                // The player's row is found by name and last submitted value, and its text alpha
                // ping-pongs between 0.4 and 1.0.
                if (sc.val == bestVal[selectedList] && sc.nic == texUserName)
                {
                    selectColor.a = Mathf.PingPong(Time.time * 1.2f, 0.6f) + 0.4f;
                    GUI.skin.box.normal.textColor = selectColor;
                }
                else
                {
                    GUI.skin.box.normal.textColor = tableColor;
                }

                GUILayout.BeginHorizontal();
                GUILayout.Box(string.Format("{0} ", i + 1), GUILayout.MaxWidth(70), GUILayout.MinWidth(70));
                GUILayout.Box(sc.nic, GUILayout.MaxWidth(470), GUILayout.MinWidth(470));
                GUILayout.Box(string.Empty + sc.val, GUILayout.MaxWidth(130), GUILayout.MinWidth(130));
                GUILayout.EndHorizontal();
                GUI.skin.box.normal.background = GUI.skin.box.normal.background == colorA ? colorB : colorA;
            }
            GUILayout.EndScrollView();
            GUI.EndGroup();
        }
    }


    #region Draging
    public void Update()
    {
        for (int i = 0, l = Input.touchCount; i < l; ++i)
        {
            Touch t = Input.GetTouch(i);

            // Only the first finger down is tracked, and it drags until that same finger id lifts.
            if (touch == null && t.phase == TouchPhase.Began)
            {
                touch = new TouchId(t);
            }
            else if (touch != null && touch == t && t.phase == TouchPhase.Ended)
            {
                touch = null;
            }
            else if (t.phase == TouchPhase.Moved && touch != null && touch == t)
            {
                // The drag step scales with frame time.
                deltaPos = t.deltaPosition * (40 * Time.deltaTime);
            }
        }

        // The step is applied every frame and then shrunk by 20%, so a flick keeps scrolling
        // briefly: a step of 10 becomes 8, then 6.4, and so on.
        listPosition += deltaPos;
        deltaPos *= 0.8f;
    }
    #endregion

    #endregion

    /// <summary>
    /// Identifies a touch by finger id. == against a Touch compares only the id, while Equals also
    /// needs the positions to lie within 0.01.
    /// </summary>
    private class TouchId
    {
        public int id;
        public Vector2 position;

        public TouchId(int i, Vector2 p)
        {
            id = i;
            position = p;
        }

        public TouchId(Touch t)
        {
            id = t.fingerId;
            position = t.position;
        }

        #region EQ
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            TouchId tid = obj as TouchId;

            if (tid == null)
                return false;

            return this.id == tid.id && (position - tid.position).magnitude < 0.01f;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(TouchId tid, Touch t)
        {
            return tid.id == t.fingerId;
        }

        public static bool operator !=(TouchId tid, Touch t)
        {
            return !(tid.id == t.fingerId);
        }
        #endregion
    }

    private class Score
    {
        public string nic;
        public int val;

        public Score(string n, int v)
        {
            nic = n;
            val = v;
        }
    }

    #region WWW
    private IEnumerator CheckList()
    {
        WWW w = null;

        // Requests run one after another, and each tab's reply is parsed before the next request
        // starts. The -1 default marks a value that was never stored.
        w = CheckTheBest(BOOKMARK_LIST[0], DatasProfile.RUNNING_DISTANCE_LAST_WRITE, PlayerPrefs.GetInt(DatasProfile.RUNNING_DISTANCE_BEST, -1), PlayerPrefs.GetInt(DatasProfile.RUNNING_DISTANCE_LAST_WRITE, -1));       
        yield return w;
        AddToList(w, 0);

        w = CheckTheBest(BOOKMARK_LIST[1], DatasProfile.SPLATTE_COUNT_LAST_WRITE, PlayerPrefs.GetInt(DatasProfile.SPLATTE_COUNT_BEST, -1), PlayerPrefs.GetInt(DatasProfile.SPLATTE_COUNT_LAST_WRITE, -1));
        yield return w;
        AddToList(w, 1);

        w = CheckTheBest(BOOKMARK_LIST[2], DatasProfile.ROOF_DISTANCE_LAST_WRITE, PlayerPrefs.GetInt(DatasProfile.ROOF_DISTANCE_BEST, -1), PlayerPrefs.GetInt(DatasProfile.ROOF_DISTANCE_LAST_WRITE, -1));
        yield return w;
        AddToList(w, 2);
    }



   

    /// <summary>
    /// With no stored best (-1), or a best equal to lastSave, this only reads. If best is higher,
    /// say 500 against 300, it submits 500 and, once that succeeds, records 500 as the last write
    /// so the next visit only reads. The caller parses the reply to either request as a score list.
    /// </summary>
    private WWW CheckTheBest(string bookmarkList, string setLastWrite, int best, int lastSave)
    {
        WWW w = null;
        if (best == -1 || best == lastSave)
        {
            w = new WWW(http + "read.php?list=" + bookmarkList);
        }
        else if (lastSave < best)
        {
            w = new WWW(http + "insert.php?list=" + bookmarkList + "&user=" + texUserName + "&val=" + best);
            StartCoroutine(SetLastWrite(w, setLastWrite, best));
        }
        else
        {
            w = new WWW(http + "read.php?list=" + bookmarkList);
        }
        return w;
    }

    /// <summary>
    /// Waits on the same request CheckList is waiting on. Only on success does it record the
    /// submitted value and refresh bestVal.
    /// </summary>
    private IEnumerator SetLastWrite(WWW w, string setLastWrite, int best)
    {
        yield return w;
        if (string.IsNullOrEmpty(w.error))
        {
            PlayerPrefs.SetInt(setLastWrite, best);
            TakeBestVal();
        }
    }


    /// <summary>
    /// Each reply line must be exactly name:value; lines with no colon or with several are skipped,
    /// and the value goes through int.Parse.
    /// </summary>
    private void AddToList(WWW w, int indexList)
    {
        Debug.Log("www: " + w.url);
        string[] scores = w.text.Split('\n');
        string[] score = null;

        for (int i = 0, l = scores.Length; i < l; ++i)
        {
            score = scores[i].Split(':');
            if (score.Length == 2)
            {
                scoreList[indexList].Add(new Score(score[0], int.Parse(score[1])));
            }
        }
    }
    #endregion


    /// <summary>
    /// Keeps ASCII digits and letters, turns spaces and underscores into underscores, drops
    /// everything else and stops at 30 characters; "Joe Doe!" becomes "Joe_Doe".
    /// </summary>
    private string CheckText(string txt)
    {
        char[] arrTxt = txt.ToCharArray();
        char[] newData = new char[30];
        int curInt = 0;
        int i = -1;
        for (int k = 0, l = arrTxt.Length; k < l; ++k)
        {
            i = arrTxt[k];
            if ((i >= 48 && i <= 57)
                || (i >= 65 && i <= 90)
                || (i >= 97 && i <= 122))
            {
                newData[curInt++] = arrTxt[k];
            }
            else if (arrTxt[k] == ' '
                || arrTxt[k] == '_')
            {
                newData[curInt++] = '_';
            }

            if (curInt >= newData.Length)
                break;
        }
        return new string(newData, 0, curInt);
    }

    /// <summary>
    /// Reads the last submitted value per tab, which is 0 when nothing is stored.
    /// </summary>
    private void TakeBestVal()
    {
        bestVal[0] = PlayerPrefs.GetInt(DatasProfile.RUNNING_DISTANCE_LAST_WRITE);
        bestVal[1] = PlayerPrefs.GetInt(DatasProfile.SPLATTE_COUNT_LAST_WRITE);
        bestVal[2] = PlayerPrefs.GetInt(DatasProfile.ROOF_DISTANCE_LAST_WRITE);
    }
}
