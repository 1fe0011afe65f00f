/*
 * Runs the game's menu screens: the main menu, the game-over screen, a sliding shop panel and a
 * skin picker. Update hit-tests presses on layer-5 colliders and sends the pressed object's
 * GameObject name to a handler picked by active_menu_state. That state is the top of a small stack
 * kept by Add_Stack, Remove_Stack and Clear_Stack. Buttons are told apart only by their names, so
 * Start, Home, Game_Over and To_Skins rename them whenever the screen changes. The static _active
 * flag gates all input; coroutines clear it while tweens run and set it again after fixed delays.
 * Start_Game, Replay and Continue hand control to GameManager and hide the menu, and Game_Over
 * brings it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Together;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Static gate for all input in Update. It stays false until after_start_timer fires 7 s after
    /// Start, and it is cleared during every transition coroutine.
    /// </summary>
    public static bool _active;

    /// <summary>
    /// Always equals the last entry of state_stack, or none after Clear_Stack; Update uses it to
    /// choose the handler on release.
    /// </summary>
    public Active_State active_menu_state;

    /// <summary>
    /// Indices 0 to 5 are renamed at runtime and must exist, because Start names all six. Only
    /// indices 1 to 5 float.
    /// </summary>
    public Transform[] buttons;
    /// <summary>
    /// Icon objects shown per screen: indices 0 to 4 belong to the main menu and 6 to 10 to game
    /// over (the i and i+6 loops in Home and Game_Over). To_Skins also swaps 3, 4, 9 and 10.
    /// </summary>
    public GameObject[] btns;

    public static bool sound;
    public SpriteRenderer sound_rend;
    public Sprite[] sound_states;
    public AudioSource a_source;

    public Transform shop_panel;
    public Material shop_blur_mat;
    public SpriteRenderer shop_fade;

    public Camera cam;

    public Animation menu_anim;
    public Animation mask3_anim;

    public Material line_mat;

    public TextMesh[] texts;

    public Transform mask_1_tr;
    public Transform mask_2_tr;

    public GameObject slider_panel;
    public GameObject statistics;
    public GameObject header;

    public GameObject[] continue_points;

    public GameManager g_manager;
    public Scroller _scroller;

    public main_menu_lines menu_line_anims;

    public SpriteRenderer screen_effect;

    public SpriteRenderer shop_rend;
    public Sprite video_sprite;
    public Sprite crystall_sprite;

    public SpriteRenderer current_char_skin;
    public Sprite[] skin_sprites;
    public GameObject[] char_s_prefabs;

    public Animation skin_glow_anim;
    /// <summary>
    /// Both arrays are indexed by skin 0 to 5. In lock_info, 1 means owned and 0 means locked,
    /// mirroring the PlayerPrefs keys "char_1" to "char_6".
    /// </summary>
    public int[] skins_price;
    public int[] lock_info;

    public Transform[] skin_icons;

    /// <summary>
    /// Rest positions of each button, captured once in Start. FixedUpdate floats around them and
    /// Reset snaps back to them.
    /// </summary>
    float[] start_x;
    float[] start_y;

    /// <summary>
    /// Angular speed in radians per second for the float motion; at 1 a full circle takes 2π ≈ 6.28
    /// s.
    /// </summary>
    float float_speed = 1f;
    bool can_float = true;
    /// <summary>
    /// Collider under the pointer at press time. A release fires an action only if it lands on this
    /// same collider, and the release always undoes the press highlight.
    /// </summary>
    Collider2D current_btn_col;

    List<Active_State> state_stack;

    /// <summary>
    /// Bitmask 1 &lt;&lt; 5 = 32, set in Start, so OverlapPoint only sees colliders on layer index
    /// 5.
    /// </summary>
    LayerMask lm_menu;

    public Music_Controller mus_controller;
    public Gift gift;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

	/// <summary>
	/// Starts the 7 s input timer before anything else, pushes main_menu as the stack's base, hides
	/// the game-over icons, names the buttons, records rest positions, then restores skins and
	/// starts the ad service.
	/// </summary>
	void Start ()
    {
        lm_menu = 1 << 5;

        StartCoroutine(after_start_timer(7f));

        sound = true;
        state_stack = new List<Active_State>();

        Add_Stack(Active_State.main_menu);

        current_btn_col = null;

        // Buttons 1 to 11 start hidden, so btns needs at least 12 entries.
        for (int i=1; i<12; i++)
        { if (btns[i] != null) btns[i].SetActive(false); }

        // These names must match the case strings in Main_Menu_Item; Home writes the same set back
        // after game over.
        buttons[0].name = "play";
        buttons[1].name = "sound";
        buttons[2].name = "facebook";
        buttons[3].name = "no_ads";
        buttons[4].name = "shop";
        buttons[5].name = "skins";

        start_x = new float[buttons.Length];
        start_y = new float[buttons.Length];

        for (int i=0; i< buttons.Length; i++)
        {
            start_x[i] = buttons[i].localPosition.x;
            start_y[i] = buttons[i].localPosition.y;
        }
        
        // Runs Select_Char, so g_manager and the skin arrays must already be wired when Start
        // runs.
        Init_Char_Lock_Info();

        StartCoroutine(INIT_SERVICES());
	}

    /// <summary>
    /// Waits 1 s before initialising TGSDK and 3 s more before the first preload. After that, each
    /// ad close triggers the next preload, so an ad is loading again once the previous one is
    /// dismissed.
    /// </summary>
    public IEnumerator INIT_SERVICES()
    {
        yield return new WaitForSeconds(1f);
        TGSDK.Initialize("YOUR_TGSDK_APP_ID", "YOUR_TGSDK_CHANNEL_ID");

        yield return new WaitForSeconds(3f);
        TGSDK.PreloadAd();

        TGSDK.AdCloseCallback = (ret) =>
        {
            TGSDK.PreloadAd();
        };
    }

    /// <summary>
    /// Moves buttons 1 to 5 on circles of radius 1/28 ≈ 0.036 units around their rest points; the
    /// sign pattern varies the direction per button. At Time.time = π/2, sin is 1 and cos is 0, so
    /// button 1 sits 0.036 right of its rest x. The camera check stops floating while To_Skins has
    /// moved the camera down to y = -10.
    /// </summary>
    void FixedUpdate()
    {
        if (can_float)
        {
            if (cam.transform.position.y >= -1f)
            {
                buttons[1].localPosition = new Vector3(start_x[1] + Mathf.Sin(Time.time * float_speed) / 28f,
                start_y[1] + Mathf.Cos(Time.time * float_speed) / 28f, 0);

                buttons[2].localPosition = new Vector3(start_x[2] - Mathf.Sin(Time.time * float_speed) / 28f,
                    start_y[2] + Mathf.Cos(Time.time * float_speed) / 28f, 0);

                buttons[3].localPosition = new Vector3(start_x[3] + Mathf.Sin(Time.time * float_speed) / 28f,
                    start_y[3] - Mathf.Cos(Time.time * float_speed) / 28f, 0);

                buttons[4].localPosition = new Vector3(start_x[4] + Mathf.Sin(Time.time * float_speed) / 28f,
                    start_y[4] + Mathf.Cos(Time.time * float_speed) / 28f, 0);

                buttons[5].localPosition = new Vector3(start_x[5] - Mathf.Sin(Time.time * float_speed) / 28f,
                    start_y[5] - Mathf.Cos(Time.time * float_speed) / 28f, 0);
            }
        }
    }

    /// <summary>
    /// Restores the look that Start_Game and the fades change: buttons at rest and scale 1, button
    /// 5 at 1.353, all text and line alpha back to 1, and the masks back at x = ±5 after Start_Game
    /// slid them to ±1.6.
    /// </summary>
    void Reset(bool show_lvl_slider, bool reset_buttons, bool show_statistic)
    {
        if (reset_buttons)
        {
            for (int i=0; i<buttons.Length; i++)
            {
                buttons[i].gameObject.SetActive(true);

                buttons[i].localPosition = new Vector3(start_x[i], start_y[i], 0);
                buttons[i].localScale = new Vector3(1, 1, 1);
            }

            buttons[5].localScale = new Vector3(1.353f, 1.353f, 1);
        }

        for (int i=0; i<texts.Length; i++)
        { texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, 1); }

        // The header text (texts[0]) is hidden again after the loop; Home fades it back in with
        // header_fade.
        texts[0].color = new Color(texts[0].color.r, texts[0].color.g, texts[0].color.b, 0);

        line_mat.SetColor("_Color", new Color(line_mat.color.r, line_mat.color.g, line_mat.color.b, 1));

        SpriteRenderer btn_sp_rend = buttons[5].GetChild(0).GetComponent<SpriteRenderer>();
        btn_sp_rend.color = new Color(btn_sp_rend.color.r, btn_sp_rend.color.g, btn_sp_rend.color.b, 1);

        mask_1_tr.localPosition = new Vector3(-5, 3.18f, 0);
        mask_2_tr.localPosition = new Vector3(5, 3.18f, 0);

        slider_panel.SetActive(show_lvl_slider);
        statistics.SetActive(show_statistic);
    }

    /// <summary>
    /// The pointer is converted to world space every frame, but it is used only while _active is
    /// true. Presses highlight immediately; actions fire only on release.
    /// </summary>
    void Update()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos = new Vector3(mousePos.x, mousePos.y, 0f);

        if (_active)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A selectable_1 button with children is highlighted through its child "circle":
                // scale +0.03, alpha −0.4, and the alpha change is skipped for "play". A
                // selectable_2 button scales itself instead.
                Collider2D currentCol = Physics2D.OverlapPoint(new Vector2(mousePos.x, mousePos.y), lm_menu);

                if (currentCol != null)
                {
                    if (currentCol.CompareTag("selectable_1"))
                    {
                        current_btn_col = currentCol;
                        if (current_btn_col.transform.childCount > 0)
                        {
                            current_btn_col.transform.FindChild("circle").localScale += new Vector3(0.03f, 0.03f, 0);
                            a_source.Play();

                            if (current_btn_col.name != "play")
                            {
                                SpriteRenderer sp_rend = current_btn_col.transform.FindChild("circle").GetComponent<SpriteRenderer>();
                                sp_rend.color -= new Color(0, 0, 0, 0.4f);
                            }
                        }
                    }
                    else if (currentCol.CompareTag("selectable_2"))
                    {
                        current_btn_col = currentCol;
                        current_btn_col.transform.localScale += new Vector3(0.03f, 0.03f, 0);
                        a_source.Play();
                    }
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                Collider2D currentCol = Physics2D.OverlapPoint(new Vector2(mousePos.x, mousePos.y), lm_menu);

                // Pressing, dragging off and releasing elsewhere cancels the action, because both
                // colliders must match.
                if (currentCol != null && current_btn_col == currentCol)
                {
                    switch (active_menu_state)
                    {
                        case Active_State.main_menu: Main_Menu_Item(currentCol.name); break;
                        case Active_State.game_over: Game_Over_Item(currentCol.name); break;

                        case Active_State.shop: Shop_Item(currentCol.name); break;
                        case Active_State.skins: Skins_Item(currentCol.name); break;
                    } 
                }

                // Reverses the press changes exactly (−0.03 scale, +0.4 alpha) wherever the
                // release lands, so repeated taps do not make a button grow or fade.
                if (current_btn_col != null)
                {
                    if (current_btn_col.CompareTag("selectable_1") && current_btn_col.transform.childCount > 0)
                    {
                        current_btn_col.transform.FindChild("circle").localScale -= new Vector3(0.03f, 0.03f, 0);
                        if (current_btn_col.name != "play")
                        {
                            SpriteRenderer sp_rend = current_btn_col.transform.FindChild("circle").GetComponent<SpriteRenderer>();
                            sp_rend.color += new Color(0, 0, 0, 0.4f);
                        }
                    }

                    if (current_btn_col.CompareTag("selectable_2"))
                        current_btn_col.transform.localScale -= new Vector3(0.03f, 0.03f, 0);

                    current_btn_col = null;
                }
            }
        }
    }

    /// <summary>
    /// "shop" and "skins" both push the skins state and move the camera to y = -10 while button 5
    /// tweens from scale 1 to 1.6. "no_ads" opens the shop panel instead.
    /// </summary>
    public void Main_Menu_Item(string _name)
    {
        switch (_name)
        {
            case "play": StartCoroutine(Start_Game()); break;
            case "shop": 
                Add_Stack(Active_State.skins);
                To_Skins(new Vector3(-2.19f, -5.37f, 0), new Vector3(2.19f, -5.37f, 0), -10, 1f, 1.6f, false);
                shop_rend.sprite = video_sprite;
            break;
            case "no_ads": Open_Shop(); break;
            case "skins":
                Add_Stack(Active_State.skins);
                To_Skins(new Vector3(-2.19f, -5.37f, 0), new Vector3(2.19f, -5.37f, 0), -10, 1f, 1.6f, false);
                shop_rend.sprite = video_sprite;
            break;
            case "sound": Sounds(); break;

            case "facebook":
                Application.OpenURL("fb://page/000000000000000");
            break;
        }
    }

    public void Game_Over_Item(string _name)
    {
        switch (_name)
        {
            // The stack is rebuilt with main_menu as its only entry before Home starts, so the
            // next release is routed to Main_Menu_Item.
            case "home":
                Clear_Stack();
                Add_Stack(Active_State.main_menu);

                StartCoroutine("Home");
            break;

            case "replay":
                StartCoroutine(Replay());
            break;

            case "continue":
                _Continue();
            break;

            case "gift": 
                gift.Show_Advertisement_B();
            break;

            case "share":

            break;

            case "game_center":

            break;

            case "skins":
                Add_Stack(Active_State.skins);
                To_Skins(new Vector3(-2.19f, -5.37f, 0), new Vector3(2.19f, -5.37f, 0), -10, 1f, 1.6f, false);
                shop_rend.sprite = video_sprite;
            break;
            case "sound": Sounds(); break;

            case "facebook":
                Application.OpenURL("fb://page/000000000000000");
            break;
        }
    }

    /// <summary>
    /// Closing pops the shop state, slides the panel back to y = -5.5 with the blur tweening to 0,
    /// and re-enables the play collider that Open_Shop disabled. The last three names only open
    /// external store links.
    /// </summary>
    public void Shop_Item(string _name)
    {
        switch (_name)
        {
            case "close_shop":
                Remove_Stack();
                To_Shop(0, -5.5f);
                buttons[0].GetComponent<Collider2D>().enabled = true;
            break;

            case "restore": 
                
            break;

            case "remove_ads":

            break;
        }

        if (_name == "cubway")
            Application.OpenURL("https://apps.example/app/cubway");

        if (_name == "skyspin")
            Application.OpenURL("market://details?id=com.jalrotra.skyspin");

        if (_name == "rate us")
            Application.OpenURL("https://apps.example/app/rate");
    }

    /// <summary>
    /// "close" reverses the entry tween: camera back to y = 0, button 5 from 1.6 to 1, and the shop
    /// icon back to the crystal sprite. "shop" offers a rewarded ad worth 30 crystals.
    /// </summary>
    public void Skins_Item(string _name)
    {
        switch (_name)
        {
            case "close":
                Remove_Stack();
                To_Skins(new Vector3(-2.19f, -3.555f, 0), new Vector3(2.19f, - 3.555f, 0), 0, 1.6f, 1, true);
                shop_rend.sprite = crystall_sprite;
            break;

            case "shop": 
                Show_Advertisement_B(); 
            break;


            case "no_ads": 
                Open_Shop(); 
            break;



            // Each skin case follows the same path: re-read ownership from PlayerPrefs; if the
            // skin is locked and its price is at most the balance, swap the icon's children,
            // select it and deduct the price as a negative Add_Crystall. With price 50 and 120
            // crystals, the balance drops by 50. A price equal to the balance is accepted. If the
            // skin is locked and too expensive, No_Money runs; if it is already owned, it is only
            // selected.
            case "skin_1":
                lock_info[0] = PlayerPrefs.GetInt("char_1");
                if (lock_info[0] == 0)
                {
                    if (skins_price[0] <= GameManager.all_crystall)
                    {
                        skin_icons[0].GetChild(0).gameObject.SetActive(false);
                        skin_icons[0].GetChild(1).gameObject.SetActive(true);
                        Select_Char(0);
                        g_manager.Add_Crystall(-1 * skins_price[0]);
                        
                        // A progress of 100 reports the achievement as fully complete.
                        Social.ReportProgress("skin1", 100, result => {});
                    }
                    else
                    {
                        StartCoroutine(No_Money());
                    }
                }
                else
                {
                    Select_Char(0);
                }
                
            break;

            case "skin_2":
                lock_info[1] = PlayerPrefs.GetInt("char_2");
                if (lock_info[1] == 0)
                {
                    if (skins_price[1] <= GameManager.all_crystall)
                    {
                        skin_icons[1].GetChild(0).gameObject.SetActive(false);
                        skin_icons[1].GetChild(1).gameObject.SetActive(true);
                        Select_Char(1);
                        g_manager.Add_Crystall(-1 * skins_price[1]);
                    }
                    else
                    {
                        StartCoroutine(No_Money());
                    }
                }
                else
                {
                    Select_Char(1);
                }

            break;

            case "skin_3":
                lock_info[2] = PlayerPrefs.GetInt("char_3");
                if (lock_info[2] == 0)
                {
                    if (skins_price[2] <= GameManager.all_crystall)
                    {
                        skin_icons[2].GetChild(0).gameObject.SetActive(false);
                        skin_icons[2].GetChild(1).gameObject.SetActive(true);
                        Select_Char(2);
                        g_manager.Add_Crystall(-1 * skins_price[2]);

                        Social.ReportProgress("skin3", 100, result => {});
                    }
                    else
                    {
                        StartCoroutine(No_Money());
                    }
                }
                else
                {
                    Select_Char(2);
                }

            break;

            case "skin_4":
                lock_info[3] = PlayerPrefs.GetInt("char_4");
                if (lock_info[3] == 0)
                {
                    if (skins_price[3] <= GameManager.all_crystall)
                    {
                        skin_icons[3].GetChild(0).gameObject.SetActive(false);
                        skin_icons[3].GetChild(1).gameObject.SetActive(true);
                        Select_Char(3);
                        g_manager.Add_Crystall(-1 * skins_price[3]);

                        Social.ReportProgress("skin4", 100, result => {});
                    }
                    else
                    {
                        StartCoroutine(No_Money());
                    }
                }
                else
                {
                    Select_Char(3);
                }

            break;

            case "skin_5":
                lock_info[4] = PlayerPrefs.GetInt("char_5");
                if (lock_info[4] == 0)
                {
                    if (skins_price[4] <= GameManager.all_crystall)
                    {
                        skin_icons[4].GetChild(0).gameObject.SetActive(false);
                        skin_icons[4].GetChild(1).gameObject.SetActive(true);
                        Select_Char(4);
                        g_manager.Add_Crystall(-1 * skins_price[4]);

                        Social.ReportProgress("skin5", 100, result => {});
                    }
                    else
                    {
                        StartCoroutine(No_Money());
                    }
                }
                else
                {
                    Select_Char(4);
                }

            break;

            case "skin_6":
                lock_info[5] = PlayerPrefs.GetInt("char_6");
                if (lock_info[5] == 0)
                {
                    if (skins_price[5] <= GameManager.all_crystall)
                    {
                        skin_icons[5].GetChild(0).gameObject.SetActive(false);
                        skin_icons[5].GetChild(1).gameObject.SetActive(true);
                        Select_Char(5);
                        g_manager.Add_Crystall(-1 * skins_price[5]);

                        Social.ReportProgress("skin6", 100, result => {});
                    }
                    else
                    {
                        StartCoroutine(No_Money());
                    }
                }
                else
                {
                    Select_Char(5);
                }

            break;
        }
    }

    /// <summary>
    /// Creates a new instance of the skin's prefab and hands its Char_s to the game's character,
    /// updates the preview sprite and glow, then saves the choice. The skin is also written as
    /// owned, so whichever skin is current is always marked unlocked.
    /// </summary>
    void Select_Char(int index)
    {
        GameObject go_char = Instantiate(char_s_prefabs[index]) as GameObject;
        g_manager._character.Set_New_Character(go_char.GetComponent<Char_s>());

        current_char_skin.sprite = skin_sprites[index];
        skin_glow_anim.Play();

        PlayerPrefs.SetInt("current_char", index);

        lock_info[index] = 1;
        PlayerPrefs.SetInt("char_" + (index + 1).ToString(), 1);
    }

    /// <summary>
    /// Shows the unlocked icon (child 1) for every saved skin, then reselects the saved one. On a
    /// first run no keys exist, so PlayerPrefs.GetInt returns 0 and skin 0 is selected and thereby
    /// marked owned.
    /// </summary>
    void Init_Char_Lock_Info()
    {
        for (int i=0; i<6; i++)
        {
            if (PlayerPrefs.GetInt("char_" + (i+1).ToString()) == 1)
            {
                lock_info[i] = 1;

                skin_icons[i].GetChild(0).gameObject.SetActive(false);
                skin_icons[i].GetChild(1).gameObject.SetActive(true);
            }
        }

        int current_id = PlayerPrefs.GetInt("current_char");
        Select_Char(current_id);
    }


    /// <summary>
    /// Mutes through AudioListener.volume, which affects every source. Sprite 0 shows the on state
    /// and sprite 1 the off state.
    /// </summary>
    public void Sounds()
    {
        sound = !sound;

        if (sound)
        {
            sound_rend.sprite = sound_states[0];
            AudioListener.volume = 1;
        }
        else
        {
            sound_rend.sprite = sound_states[1];
            AudioListener.volume = 0;
        }
    }

    /// <summary>
    /// Blocks input for as long as a tween runs; To_Shop passes 1 s and To_Skins 1.2 s. Each call
    /// sets _active back to true when its own wait ends.
    /// </summary>
    IEnumerator ready(float time)
    {
        _active = false;
        yield return new WaitForSeconds(time);
        _active = true;
    }

    IEnumerator after_start_timer(float time)
    {
        yield return new WaitForSeconds(time);

        _active = true;
        _scroller.ready = true;
    }

    /// <summary>
    /// Disabling this component stops Update, while coroutines already running on it keep going.
    /// Buttons 1 to 5 collapse to (0, -2.38) over 2 s, the line and texts fade out over 0.9 s, and
    /// the masks close within 0.8 s. Control passes to GameManager after 1 s, and the menu camera
    /// and all children are switched off just after that.
    /// </summary>
    public IEnumerator Start_Game()
    {
        can_float = false;

        _active = false;
        _scroller.ready = false;

        this.enabled = false;

        for (int i=1; i<6; i++)
            iTween.MoveTo(buttons[i].gameObject, iTween.Hash("position", new Vector3(0, -2.38f, 0), "islocal", true, "time", 2.0f, "easetype", iTween.EaseType.easeOutExpo));

        menu_anim.Play("buttons_scaleDown 1");
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.9f, "onupdate", "line_fade_hide", "easetype", iTween.EaseType.linear));

        iTween.MoveTo(mask_1_tr.gameObject, iTween.Hash("x", -1.6f, "islocal", true, "time", 0.8f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(mask_2_tr.gameObject, iTween.Hash("x", 1.6f, "islocal", true, "time", 0.8f, "easetype", iTween.EaseType.linear));

        mus_controller.Stop_Menu_Music(3f);
        StartCoroutine(mus_controller.Start_Game_Ambient(5, 1));


        yield return new WaitForSeconds(1f);


        StartCoroutine(g_manager.Start_Game(0.0f));

        yield return new WaitForSeconds(0.01f);
        cam.gameObject.SetActive(false);

        foreach (Transform child in transform)
            child.gameObject.SetActive(false);
    }

    /// <summary>
    /// iTween onupdate target: receives the tweened value (1 down to 0) and uses it as the alpha of
    /// the line material and texts 0 and 1.
    /// </summary>
    void line_fade_hide(float var)
    {
        line_mat.SetColor("_Color", new Color(line_mat.color.r, line_mat.color.g, line_mat.color.b, var));

        texts[0].color = new Color(texts[0].color.r, texts[0].color.g, texts[0].color.b, var);
        texts[1].color = new Color(texts[1].color.r, texts[1].color.g, texts[1].color.b, var);
    }

    public IEnumerator Home()
    {
        _active = false;
        _scroller.ready = false;

        can_float = true;

        yield return new WaitForSeconds(0.1f);

        mask3_anim.Play();
        menu_anim.Play("buttons_rotate");

        mus_controller.Stop_Game_Music(1f);
        StartCoroutine(mus_controller.Start_Menu_Ambient(1f, 0f));

        buttons[0].name = "play";
        buttons[1].name = "sound";
        buttons[2].name = "facebook";
        buttons[3].name = "no_ads";
        buttons[4].name = "shop";
        buttons[5].name = "skins";

        // The clip's events: the header and level slider come back 0.5 s in, input 0.5 s later,
        // and the main menu's icons replace the game-over ones.
        yield return new WaitForSeconds(0.5f);
        home_2();

        // The inverse of Game_Over's loop: main-menu icons 0 to 4 come back and game-over icons 6
        // to 10 go away. btns[5] is left as it is.
        for (int i=0; i<5; i++)
        {
            if (btns[i] != null) btns[i].SetActive(true);
            if (btns[i+6] != null) btns[i+6].SetActive(false);
        }

        yield return new WaitForSeconds(0.5f);
        home_3();
    }

    /// <summary>
    /// Fades the header in from 0 to 1 over 1 s and swaps the statistics panel for the level
    /// slider.
    /// </summary>
    public void home_2()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", "header_fade", "easetype", iTween.EaseType.easeOutExpo));

        statistics.SetActive(false);
        slider_panel.SetActive(true);
    }

    public void home_3()
    {
        _active = true;
        _scroller.ready = true;
    }

    void header_fade(float var)
    {
        texts[0].color = new Color(texts[0].color.r, texts[0].color.g, texts[0].color.b, var);
    }

    /// <summary>
    /// The same hand-off as Continue but with no initial wait: GameManager.Replay starts at 0.2 s,
    /// and the menu is hidden 1.2 s after the tap.
    /// </summary>
    public IEnumerator Replay()
    {
        _active = false;
        _scroller.ready = false;
        this.enabled = false;

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(g_manager.Replay());

        yield return new WaitForSeconds(1f);

        can_float = false;

        cam.gameObject.SetActive(false);

        foreach (Transform child in transform)
            child.gameObject.SetActive(false);
    }

    /// <summary>
    /// With 2 points, one is spent, one pip stays lit and play resumes after 0.5 s. At 0 or fewer,
    /// a rewarded ad is offered instead.
    /// </summary>
    public void _Continue()
    {
        if (GameManager.continue_points > 0)
        {
            GameManager.continue_points--;
            Check_Continue_Points(GameManager.continue_points);

            StartCoroutine(Continue(0.5f));
        }
        else if (GameManager.continue_points <= 0)
        {
            Show_Advertisement_A();
        }
    }

    /// <summary>
    /// An ad is shown only if TGSDK reports one ready. The reward callback is assigned with =,
    /// which replaces any earlier one, so whichever of the A or B methods ran last decides what the
    /// reward grants. Here it refills continues to 3 and redraws the pips.
    /// </summary>
    void Show_Advertisement_A()
    {
        if (TGSDK.CouldShowAd("YOUR_TGSDK_AD_SCENE_ID"))
        {
            TGSDK.ShowAd("YOUR_TGSDK_AD_SCENE_ID");  
        }
        
        TGSDK.AdRewardSuccessCallback = (ret) =>
        {
            GameManager.continue_points = 3;
            Check_Continue_Points(GameManager.continue_points);
        };
    }
    /// <summary>
    /// Rewards 30 crystals and plays the animation on texts[9], the same text No_Money flashes.
    /// </summary>
    void Show_Advertisement_B()
    {
        if (TGSDK.CouldShowAd("YOUR_TGSDK_AD_SCENE_ID"))
        {
            TGSDK.ShowAd("YOUR_TGSDK_AD_SCENE_ID");  
        }
        
        TGSDK.AdRewardSuccessCallback = (ret) =>
        {
            g_manager.Add_Crystall(30);
            texts[9].GetComponent<Animation>().Play();
        };
    }
    IEnumerator back_to_name()
    {
        yield return new WaitForSeconds(0.5f);
        buttons[4].name = "shop";
    }

    /// <summary>
    /// Waits t seconds, locks input and disables Update, starts GameManager.Continue 0.2 s later,
    /// then hides the menu camera and children a further 1 s on.
    /// </summary>
    public IEnumerator Continue(float t)
    {
        yield return new WaitForSeconds(t);
        _active = false;
        _scroller.ready = false;
        this.enabled = false;

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(g_manager.Continue());

        yield return new WaitForSeconds(1f);

        can_float = false;

        cam.gameObject.SetActive(false);

        foreach (Transform child in transform)
            child.gameObject.SetActive(false);
    }

    /// <summary>
    /// After t seconds the stack holds only game_over. The camera, this component, the scroller and
    /// input all come back at once. Children are reactivated before Reset, because Reset writes to
    /// them. Reset hides the level slider, shows the statistics and resets the buttons, after which
    /// the game-over names and icons are applied.
    /// </summary>
    public IEnumerator Game_Over(float t)
    {
        yield return new WaitForSeconds(t);

        Clear_Stack();
        Add_Stack(Active_State.game_over);

        cam.gameObject.SetActive(true);
        this.enabled = true;
        _scroller.ready = true;
        _active = true;

        can_float = true;

        foreach (Transform child in transform)
            child.gameObject.SetActive(true);

        Reset(false, true, true);

        for (int i=0; i<5; i++)
        {
            if (btns[i] != null) btns[i].SetActive(false);
            if (btns[i+6] != null) btns[i+6].SetActive(true);
        }

        buttons[0].name = "continue";
        buttons[1].name = "sound";
        buttons[2].name = "facebook";
        buttons[3].name = "home";
        buttons[4].name = "replay";
        buttons[5].name = "skins";

        gift.Reset();
    }

    /// <summary>
    /// Slides the panel to y = 0 with the blur tweening up to 4, which shop_blure turns into a 0.4
    /// fade alpha. The play collider is disabled so it cannot be pressed while the panel is open.
    /// </summary>
    public void Open_Shop()
    {
        Add_Stack(Active_State.shop);
        To_Shop(4, 0f);

        buttons[0].GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>
    /// Flashes texts[9] red twice with four 0.3 s colour tweens. The coroutine ends after 0.9 s and
    /// the last tween finishes on its own 0.3 s later.
    /// </summary>
    public IEnumerator No_Money()
    {
        Color init_color = texts[9].color;

        texts[9].GetComponent<Animation>().Play();

        iTween.ValueTo(gameObject, iTween.Hash("from", init_color, "to", Color.red,
            "time", 0.3f, "onupdate", "color_update"));

        yield return new WaitForSeconds(0.3f);

        iTween.ValueTo(gameObject, iTween.Hash("from", Color.red, "to", init_color,
            "time", 0.3f, "onupdate", "color_update"));

        yield return new WaitForSeconds(0.3f);

        iTween.ValueTo(gameObject, iTween.Hash("from", init_color, "to", Color.red,
            "time", 0.3f, "onupdate", "color_update"));

        yield return new WaitForSeconds(0.3f);

        iTween.ValueTo(gameObject, iTween.Hash("from", Color.red, "to", init_color,
            "time", 0.3f, "onupdate", "color_update"));

    }

    /// <summary>
    /// Applies each colour step of the No_Money tweens to texts[9].
    /// </summary>
    void color_update(Color col)
    {
        texts[9].color = col;
    }

    /// <summary>
    /// Shows the device's small native loading spinner until Spinner_Loader_Stop is called.
    /// </summary>
    void Spinner_Loader_Start()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();
    }

    void Spinner_Loader_Stop()
    {
        Handheld.StopActivityIndicator();
    }

    /// <summary>
    /// Pushing the state that is already active does nothing, so repeated opens do not stack
    /// duplicates.
    /// </summary>
    void Add_Stack(Active_State state)
    {
        if (state == active_menu_state)
            return;

        state_stack.Add(state);
        active_menu_state = state;
    }

    /// <summary>
    /// Pops the top state and activates the one below it, so the stack needs at least two entries.
    /// For example, [main_menu, skins] becomes [main_menu].
    /// </summary>
    void Remove_Stack()
    {
        state_stack.RemoveAt(state_stack.Count - 1);
        active_menu_state = state_stack[state_stack.Count - 1];
    }

    /// <summary>
    /// After a clear the state is none, which matches no handler case, so input does nothing until
    /// the next Add_Stack. Because none differs from every real state, that Add_Stack always
    /// pushes.
    /// </summary>
    void Clear_Stack()
    {
        state_stack.Clear();
        active_menu_state = Active_State.none;
    }

    /// <summary>
    /// Hides every pip, then lights the first count of them; count must not exceed
    /// continue_points.Length.
    /// </summary>
    public void Check_Continue_Points(int count)
    {
        for (int i=0; i<continue_points.Length; i++)
            continue_points[i].SetActive(false);

        for (int i = 0; i < count; i++)
            continue_points[i].SetActive(true);
    }

    /// <summary>
    /// Moves the panel to the local y given by pos and tweens the blur from 0 to the blur value
    /// over the same 1 s, with input locked for that second.
    /// </summary>
    void To_Shop(float blur, float pos)
    {
        iTween.MoveTo(shop_panel.gameObject, iTween.Hash("y", pos, "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.easeOutExpo));

        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", blur, "time", 1f, "onupdate", "shop_blure", "easetype", iTween.EaseType.easeOutExpo));
        StartCoroutine(ready(1f));
    }

    /// <summary>
    /// Drives both the blur material and a black overlay whose alpha is one tenth of the blur size.
    /// </summary>
    void shop_blure(float var)
    {
        shop_blur_mat.SetFloat("_blurSizeXY", var);
        shop_fade.color = new Color(0, 0, 0, var / 10f);
    }

    /// <summary>
    /// Moves buttons 3 and 4 to vec_a and vec_b in 0.2 s and the camera to cam_y in 0.7 s, with
    /// input locked for 1.2 s. Going in, buttons 3 and 4 become "no_ads" and "shop" with their
    /// main-menu icons. Going back, the game-over names and icons are restored only if game_over is
    /// still in the stack.
    /// </summary>
    void To_Skins(Vector3 vec_a, Vector3 vec_b, float cam_y, float from, float to, bool back)
    {
        iTween.MoveTo(buttons[4].gameObject, iTween.Hash("position", vec_b, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(buttons[3].gameObject, iTween.Hash("position", vec_a, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.linear));

        if (!back)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", 0.26f, "onupdate", "skin_scale_move_a", "easetype", iTween.EaseType.easeOutElastic));

            buttons[3].name = "no_ads";
            buttons[4].name = "shop";

            btns[3].SetActive(true);
            btns[4].SetActive(true);

            btns[9].SetActive(false);
            btns[10].SetActive(false);

            StartCoroutine(menu_line_anims.Draw_Line_To_Skins(0.4f));
        }
        else
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", 0.26f, "onupdate", "skin_scale_move_b", "easetype", iTween.EaseType.easeOutElastic));

            if (state_stack.Contains(Active_State.game_over))
            {
                buttons[3].name = "home";
                buttons[4].name = "replay";

                btns[9].SetActive(true);
                btns[10].SetActive(true);

                btns[3].SetActive(false);
                btns[4].SetActive(false);
            }
                
            menu_line_anims.Reset_Line_To_Skins();
        }

        iTween.MoveTo(cam.gameObject, iTween.Hash("y", cam_y, "islocal", true, "time", 0.7f, "easetype", iTween.EaseType.easeOutExpo));
        StartCoroutine(ready(1.2f));
    }

    /// <summary>
    /// Runs on every tween update, so the downward shift of var/18 adds up per update and the total
    /// distance depends on the frame count. Scale follows var with a floor of 1.353; for example,
    /// var = 1.2 gives a scale of 1.353.
    /// </summary>
    void skin_scale_move_a(float var)
    {
        buttons[5].localPosition -= new Vector3(0f, var / 18f, 0f);
        buttons[5].localScale = new Vector3(var, var, 0);
		
		if(var < 1.353f)
		{
			buttons[5].localScale = new Vector3(1.353f, 1.353f, 0);
		}
    }

    /// <summary>
    /// The return-path mirror: the button moves up by var/10.5 per update, with the same 1.353
    /// scale floor.
    /// </summary>
    void skin_scale_move_b(float var)
    {
        buttons[5].localPosition += new Vector3(0f, var / 10.5f, 0f);
        buttons[5].localScale = new Vector3(var, var, 0);
		
		if(var < 1.353f)
		{
			buttons[5].localScale = new Vector3(1.353f, 1.353f, 0);
		}
    }
}
