/*
 * The menu for game state 8, which shows the Facebook friends' score list, or a connect button
 * when GameData.isFacebookEnabled is false. It inherits its slide in and out from BaseMenuControl.
 * The back button and the Android Escape key set state 4. A touch-driven scroll velocity decays
 * every frame and is added to the scroll position that OnGUI uses. Each friend's picture is copied
 * from its finished download, cached on the entry and saved to disk once.
 */
using System;
using UnityEngine;

public class FriendsMenu : BaseMenuControl
{
    public GameObject backBtn;
    public GUIStyle rowLabelStyle;
    public GUIStyle connFaceBtnStyle;
    public Texture rowBg;
    public Texture picBg;
    private ButtonClickEvent backEvent;
    /// <summary>
    /// Scroll speed in scaled pixels per frame: a drag sets it, and it then eases back to 0.
    /// </summary>
    private float velocity;
    private bool showPleaseWait;
    private Vector2 scrollPosition = Vector2.zero;

    private void Start()
    {
        // ScreenScaler.init has to run before any getX or getY call.
        elementOriantation();
        baseStart();
        backEvent = backBtn.GetComponent<ButtonClickEvent>();
    }

    private void OnEnable()
    {
        // The handler is attached only while the menu is enabled, so the Please Wait label is
        // cleared only if the first login completes while the menu is active.
        FacebookHelper.OnFirstLogin += onFirstLoginCallback;
    }

    private void OnDisable()
    {
        FacebookHelper.OnFirstLogin -= onFirstLoginCallback;
    }

    private void onFirstLoginCallback(bool isShow)
    {
        showPleaseWait = false;
    }

    private void elementOriantation()
    {
        ScreenScaler.init();
        // Runs once from Start, so the font is scaled a single time rather than compounding.
        rowLabelStyle.fontSize = (int)ScreenScaler.getX(rowLabelStyle.fontSize);
    }

    private void Update()
    {
        baseUpdate();
        if (backEvent.getIsClicked())
        {
            GameLogic.CURRENT_GAME_STATE = 4;
        }
        float dragScale = ScreenScaler.getY(2f);
        // Once the finger stops, the speed loses a 5 × deltaTime share of itself each frame, which
        // gives a short coasting scroll.
        velocity = Mathf.Lerp(velocity, 0f, 5f * Time.deltaTime);
        if (Input.touchCount > 0 && Input.GetTouch(0).deltaPosition.y != 0f)
        {
            // While the touch moves, its vertical delta replaces the velocity outright; for
            // example, a delta of 10 becomes 10 × getY(2) per frame.
            velocity = Input.GetTouch(0).deltaPosition.y * dragScale;
        }
        scrollPosition.y += velocity;
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            GameLogic.CURRENT_GAME_STATE = 4;
        }
    }

    private void OnGUI()
    {
        if (GameLogic.CURRENT_GAME_STATE == 8)
        {
            if (GameData.isFacebookEnabled)
            {
                showScoreList();
            }
            else
            {
                showConnFacebookBtn();
            }
        }
    }

    private void showConnFacebookBtn()
    {
        if (!showPleaseWait)
        {
            // Tapping starts the Facebook init and swaps the button for the Please Wait label
            // until onFirstLoginCallback fires.
            if (GUI.Button(new Rect(ScreenScaler.getX(30f), ScreenScaler.getY(260f), ScreenScaler.getX(430f), ScreenScaler.getY(120f)), string.Empty, connFaceBtnStyle))
            {
                FacebookHelper.getInstance().Init("friendsMenuGuiElements");
                showPleaseWait = true;
            }
        }
        else
        {
            GUI.Label(new Rect(ScreenScaler.getX(180f), ScreenScaler.getY(300f), ScreenScaler.getX(0f), ScreenScaler.getY(0f)), "Please Wait", rowLabelStyle);
        }
    }

    private void showScoreList()
    {
        bool showScrollBars = true;
        int count = GameData.friendList.Count;
        float rowHeight = 50f;
        float labelOffset = 25f;
        if (Mathf.Abs(velocity) > 0.1f || showScrollBars)
        {
            // The content height is the friend count × 50 scaled, so the view scrolls only when
            // rows overflow the 640-high area.
            scrollPosition = GUI.BeginScrollView(new Rect(ScreenScaler.getX(10f), ScreenScaler.getY(20f), ScreenScaler.getX(470f), ScreenScaler.getY(640f)), scrollPosition, new Rect(ScreenScaler.getX(0f), ScreenScaler.getY(0f), ScreenScaler.getX(440f), ScreenScaler.getY(count * rowHeight)));
        }
        else
        {
            scrollPosition = GUI.BeginScrollView(new Rect(ScreenScaler.getX(10f), ScreenScaler.getY(20f), ScreenScaler.getX(470f), ScreenScaler.getY(640f)), scrollPosition, new Rect(ScreenScaler.getX(0f), ScreenScaler.getY(0f), ScreenScaler.getX(440f), ScreenScaler.getY(count * rowHeight)), new GUIStyle(), new GUIStyle());
        }
        for (int i = 0; i < count; i++)
        {
            // Only even rows get the background, which produces the striped look.
            if (i % 2 == 0)
            {
                GUI.DrawTexture(new Rect(ScreenScaler.getX(0f), ScreenScaler.getY(i * rowHeight), ScreenScaler.getX(450f), ScreenScaler.getY(rowHeight)), rowBg);
            }
            // When the download is done and nothing is cached yet, the texture is copied and
            // written to disk once; on later frames picTexture is set, so this is skipped.
            if (GameData.friendList[i].picWWW.isDone && GameData.friendList[i].picTexture == null)
            {
                GameData.friendList[i].picTexture = GameData.friendList[i].picWWW.texture;
                FbFriend.saveTextureToDisk((Texture2D)GameData.friendList[i].picTexture, GameData.friendList[i].id);
            }
            if (GameData.friendList[i].picTexture != null)
            {
                GUI.DrawTexture(new Rect(ScreenScaler.getX(30f), ScreenScaler.getY(i * rowHeight + 3f), ScreenScaler.getX(44f), ScreenScaler.getY(44f)), picBg);
                GUI.DrawTexture(new Rect(ScreenScaler.getX(34f), ScreenScaler.getY(i * rowHeight + 7f), ScreenScaler.getX(36f), ScreenScaler.getY(36f)), GameData.friendList[i].picTexture);
            }
            rowLabelStyle.alignment = TextAnchor.MiddleLeft;
            // rowLabelStyle is shared by every row, so its color is saved here and restored after
            // the labels to keep the player's highlight from spreading.
            Color textColor = rowLabelStyle.normal.textColor;
            // The player's own row is drawn in a teal color.
            if (GameData.friendList[i].id.Equals(GameData.meId))
            {
                rowLabelStyle.normal.textColor = new Color(0f, 0.49f, 0.58f, 1f);
            }
            rowLabelStyle.alignment = TextAnchor.MiddleCenter;
            // The rank is i + 1, so rows are numbered from 1. Each zero-size rectangle acts as an
            // anchor point for the aligned label.
            GUI.Label(new Rect(ScreenScaler.getX(15f), ScreenScaler.getY(i * rowHeight + labelOffset), ScreenScaler.getX(0f), ScreenScaler.getY(0f)), string.Empty + (i + 1), rowLabelStyle);
            rowLabelStyle.alignment = TextAnchor.MiddleLeft;
            GUI.Label(new Rect(ScreenScaler.getX(90f), ScreenScaler.getY(i * rowHeight + labelOffset), ScreenScaler.getX(0f), ScreenScaler.getY(0f)), GameData.friendList[i].name, rowLabelStyle);
            rowLabelStyle.alignment = TextAnchor.MiddleRight;
            GUI.Label(new Rect(ScreenScaler.getX(440f), ScreenScaler.getY(i * rowHeight + labelOffset), ScreenScaler.getX(0f), ScreenScaler.getY(0f)), GameData.friendList[i].score, rowLabelStyle);
            rowLabelStyle.normal.textColor = textColor;
        }
        GUI.EndScrollView();
    }
}
