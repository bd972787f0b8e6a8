/*
 * Fetches title news from PlayFab, filters each item by its publish window and the game's version
 * code, and pages through the items that pass in one bulletin menu. Fetches start automatically
 * when the Menu or NewsBuilder scene loads, if player progress allows and the saved fetch time is
 * old enough; RequestNews(true) starts a manual fetch that shows a busy screen and reports errors.
 * ShowNews rebuilds newsPackets and renders the first packet, the OK button walks
 * currentPacketIndex forward, and Skip closes the menu. RenderPacket also records the collapsed
 * panel height and hood colour that the scroll-driven expand coroutine animates back to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BulletinManager : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; a second instance destroys its own GameObject and leaves the first
    /// one in place.
    /// </summary>
    public static BulletinManager Instance { get; private set;}
    [Header("Buttons")]
    public Button skipButton;

    public Button infoButton;

    public Button okButton;

    [Header("Main Labels")]
    public Text titleLabel;

    public Text subtitleLabel;

    public Text timeLabel;

    [Header("Feature Image")]
    public Image featureImage;

    [Header("Background")]
    public Image backgroundImage;

    public Image contentPanelImage;

    [Header("Hood")]
    public Image hoodImage;

    public RectTransform hoodRect;

    [Header("SubContent")]
    public RectTransform contentPanelRoot;

    public RectTransform subContentRoot;

    public GameObject subcontentTemplate;

    public ScrollRect scroller;

    private NewsPacket currentNewsPacket;

    /// <summary>
    /// PlayerPrefs key under which TimeTools stores the local time of the last automatic fetch as a
    /// string.
    /// </summary>
    private const string lastFetchKey = "LastBulletinFetch";

    /// <summary>
    /// True while ExpandContentPanel is animating, which stops OnScroll from starting another
    /// animation.
    /// </summary>
    private bool isExpanding;

    private ContentMode contentMode;

    /// <summary>
    /// The packet's own content panel anchorMax, saved by RenderPacket and used as the target when
    /// collapsing.
    /// </summary>
    Vector2 curContentPanelHeight = Vector2.zero;

    /// <summary>
    /// anchorMax of the content panel when expanded: full width and 88% of the parent's height.
    /// </summary>
    Vector2 targetExpansion = new Vector2(1f, 0.88f);

    /// <summary>
    /// Target colours for the fade in ExpandContentPanel; only their alpha is changed there, 0 when
    /// expanded and 1 when collapsed.
    /// </summary>
    Color curFeatureImageColor = Color.white;

    Color curHoodColor = Color.white;

    private int currentPacketIndex;

    private enum ContentMode
    {
        Collapsed,
        Expanded
    }

    /// <summary>
    /// Packets that passed the filters, each paired with its PlayFab timestamp, in the order the
    /// news was returned.
    /// </summary>
    private List<KeyValuePair<DateTime, NewsPacket>> newsPackets = new List<KeyValuePair<DateTime, NewsPacket>>();

    /// <summary>
    /// Row instances kept between packets; RenderPacket only adds to this list and hides the rows
    /// it doesn't need.
    /// </summary>
    public List<SubcontentRenderer> pooledSubContents = new List<SubcontentRenderer>();

    [Header("Info Redirect")]
    private string redirectLink = string.Empty;

    #region Properties

    /// <summary>
    /// Minimum gap between automatic fetches. For example, with a last fetch at 10:00 the feed is
    /// not fetched again at 11:30 (1.5 hours) but is at 12:00.
    /// </summary>
    private readonly double fetchFrequencyHours = 2;

    /// <summary>
    /// True only when the player has reached GameSettings.allowEventAtProgress and either no fetch
    /// time is saved or the saved one is at least fetchFrequencyHours old. Both the saved and the
    /// current time are local DateTime.Now values.
    /// </summary>
    private bool IsFetchable
    {
        get
        {
            var canFetch = false;
            if(PlayerDataManager.Instance && PlayerDataManager.Instance.GetPlayerProgress() >= GameSettings.allowEventAtProgress)
            {
                if(!PlayerPrefs.HasKey(lastFetchKey))
                {
                    canFetch = true;
                }
                else
                {
                    var lastFetch = TimeTools.ConvertStringToDateTime(PlayerPrefs.GetString(lastFetchKey));
                    if((DateTime.Now - lastFetch).TotalHours >= fetchFrequencyHours)
                    {
                        canFetch = true;
                    }
                }
            }
            else
            {
                canFetch = false;
            }
            return canFetch;
        }
    }

    #endregion

    #region Unity Lifecycle

    private void Awake()
    {
        if (Instance == null) 
        {
            Instance = this;
        } 
        else if (Instance != this) 
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        okButton.onClick.AddListener(OnOkButtonPressed);
        skipButton.onClick.AddListener(OnSkipButtonPressed);
        infoButton.onClick.AddListener(OnInfoButtonPressed);

        scroller.onValueChanged.AddListener(OnScroll);

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        okButton.onClick.RemoveListener(OnOkButtonPressed);
        skipButton.onClick.RemoveListener(OnSkipButtonPressed);
        infoButton.onClick.RemoveListener(OnInfoButtonPressed);

        scroller.onValueChanged.RemoveListener(OnScroll);

        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    #endregion

    #region Scene Manager

    /// <summary>
    /// Both Menu and NewsBuilder may trigger an automatic fetch, but only Menu also reports the
    /// scene-load action.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if(scene.name == "Menu")
        {
            PlayerActionTracker.Instance.ReportAction(PlayerAction.OnLoadedMenuScene);
        }
        if(scene.name == "Menu" || scene.name == "NewsBuilder")
        {
            if(IsFetchable == true)
            {
                RequestNews(false);
            }
        }
    }

    #endregion

    #region Persistent Storage

    /// <summary>
    /// Only automatic fetches call this, so manual requests never delay the next automatic one.
    /// </summary>
    private void SaveLastFetch(DateTime t)
    {
        PlayerPrefs.SetString(lastFetchKey, TimeTools.ConvertDateTimeToString(t));
    }

    #endregion

    #region Requests

    [ContextMenu("Test Request")]
    public void TestRequest()
    {
        RequestNews(false);
    }

    /// <summary>
    /// isManualRequest controls three things: a manual request shows the busy screen and shows
    /// errors in a prompt, while an automatic one saves the fetch time on success and ignores
    /// errors.
    /// </summary>
    public void RequestNews(bool isManualRequest)
    {
        if (PlayFabClientAPI.IsClientLoggedIn())
        {   
            // Reset before the request so that ShowNews starts at the first packet of the new
            // list.
            currentPacketIndex = 0;

            if(isManualRequest)
            {
                BusyScreen.Instance.Show();      
            }

            PlayFabClientAPI.GetTitleNews(new GetTitleNewsRequest(), result => 
            {
                if(!isManualRequest)
                {
                    SaveLastFetch(DateTime.Now);
                }

                ShowNews(result);        
                
            }, error =>
            {
                // An automatic fetch that fails does nothing, and no fetch time is saved, so the
                // next qualifying scene load tries again.
                if(isManualRequest)
                {
                    ShowErrorAndQuit(error.ErrorMessage);
                }
            }, null);
        }
        else
        {
            if(isManualRequest)
            {
                ShowErrorAndQuit("Unable to fetch bulleting. Player not logged in.");
            }
        }
    }

    /// <summary>
    /// Parses each news body as JSON into a NewsPacket and keeps it only if it is inside its
    /// publish window and passes its version filter. If at least one packet is kept the first is
    /// rendered; otherwise a "no news" prompt is shown and the menu is hidden.
    /// </summary>
    private void ShowNews(GetTitleNewsResult news)
    {
        // A fresh list replaces the old one, so packets from an earlier fetch never mix with
        // this one.
        newsPackets = new List<KeyValuePair<DateTime, NewsPacket>>();
        foreach (var item in news.News)
        {
            var newsPacket = JsonUtility.FromJson<NewsPacket>(item.Body);
            var showNews = false;
            var message = string.Empty;

            // The publish window is the packet's days and hours added to the item's timestamp. For
            // example, a timestamp of 10:00 with days 1 and hours 6 shows the packet until 16:00
            // the next day.
            var publishedTime = new TimeSpan(newsPacket.days, newsPacket.hours, 0, 0);
            var before = DateTime.Compare(DateTime.UtcNow, item.Timestamp);
            var retracted = DateTime.Compare(DateTime.UtcNow, item.Timestamp.Add(publishedTime));

            // before >= 0 means the timestamp has been reached, and retracted < 0 means the window
            // has not yet closed.
            if (before >= 0)
            {
                if (retracted < 0)
                {
                    showNews = true;
                }
                else
                {
                    showNews = false;
                    message = $"NewsPacket({item.Title}): Has been retracted";
                }
            }
            else
            {
                showNews = false;
                message = $"NewsPacket({item.Title}): Published Date Not Met";
            }

            // The version filters only run on packets that are still shown. Each one overwrites
            // the log message with its result, which is only logged if the packet ends up hidden.
            if(newsPacket.filterDelivery == VersionFilterType.TargetSpecificVersions && showNews) 
            {
                showNews = newsPacket.includeVersion.Contains(GameSettings.versionCode);
                message = $"NewsPacket({item.Title}): Include {showNews}";
            }
            else if(newsPacket.filterDelivery == VersionFilterType.ExcludeSpecificVersions && showNews) 
            {
                showNews = !newsPacket.excludeVersion.Contains(GameSettings.versionCode);
                message = $"NewsPacket({item.Title}): Exclude {!showNews}";
            }

            if(showNews)
            {
                // Kept with its timestamp; two news items may share one.
                newsPackets.Add(new KeyValuePair<DateTime, NewsPacket>(item.Timestamp, newsPacket));
            }
            else
            {
                Debug.LogWarning(message);
            }
        }

        // The busy screen is hidden in both branches, whether or not this fetch showed it.
        if(newsPackets.Count > 0)
        {
            BusyScreen.Instance.Hide();
            // Shows the first kept packet; paging goes through the list in its order, read by
            // index each time.
            RenderPacket(newsPackets[currentPacketIndex].Value, newsPackets[currentPacketIndex].Key);
        }
        else
        {
            GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(string.Empty, Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.NoNews).GetStringDataByIndex(GameManager.language), null, PopUpColor.TEAL, null, ButtonOption.SINGLE, null));    
            BusyScreen.Instance.Hide();
            MenuEventManager.Instance.HideMenu("BulletinMenu");
        }
    }

    #endregion

    #region Rendering

    /// <summary>
    /// Renders a news packet on the bulletin menu
    /// </summary>
    /// <param name="packet">NewsPacket extracted from PlayFab Content Manager</param>
    public void RenderPacket(NewsPacket packet, DateTime? timestamp, bool? isTest = false)
    {
        // A test render uses language index 0; otherwise the game's current language picks the
        // entry from each per-language list.
        int langIndex = 0;

        if(!isTest.Value)
        {
            langIndex = GameManager.language;
        }
        else
        {
            // A test render replaces the list with only this packet, so OK closes the menu after
            // it.
            newsPackets = new List<KeyValuePair<DateTime, NewsPacket>>();
            newsPackets.Add(new KeyValuePair<DateTime, NewsPacket>(DateTime.Now, packet));
            currentPacketIndex = 0;
        }
        
        currentNewsPacket = packet;

        // useEnglishOnly forces index 0 for the title, subtitle and subcontent text.
        if(packet.useEnglishOnly)
            langIndex = 0;

        titleLabel.gameObject.SetActive(packet.hasTitle);
        if (packet.hasTitle)
        {
            titleLabel.text = packet.titleLabel[langIndex];
            titleLabel.color = packet.titleColor;
        }

        subtitleLabel.gameObject.SetActive(packet.hasSubtitle);
        if (packet.hasSubtitle)
        {
            subtitleLabel.text = packet.subtitleLabel[langIndex];
            subtitleLabel.color = packet.subtitleLabelColor;
        }

        timeLabel.gameObject.SetActive(packet.hasTime);
        if (packet.hasTime)
        {
            // With usePlayfabTimestamp the label shows the window's start and end day and month,
            // followed by the local start time and UTC offset. A test render has no real
            // timestamp, so it shows a placeholder.
            if(isTest.Value && packet.usePlayfabTimestamp)
            {
                timeLabel.text = $"<Timestamp>";
            }
            else if (packet.usePlayfabTimestamp)
            {
                // The end date shown adds the days and hours of the publish window.
                var addSpan = new TimeSpan(packet.days, packet.hours, 0, 0);

                //Created time stamp based on UTC
                var startTimestamp = timestamp.Value.ToLocalTime();
                var endTimestamp = startTimestamp;
                endTimestamp = endTimestamp.Add(addSpan);

                timeLabel.text = $"{startTimestamp.Day} {(ShortMonths)startTimestamp.Month} - {endTimestamp.Day} {(ShortMonths)endTimestamp.Month} \n {startTimestamp:HH:mm tt} UTC{startTimestamp:zzz}";
            }
            else
            {
                timeLabel.text = packet.timeLabel;
            }
            timeLabel.color = packet.timeLabelColor;
        }

        // The colour is reset to opaque white because ExpandContentPanel may have faded the image
        // for an earlier packet.
        featureImage.gameObject.SetActive(packet.hasFeatureImage);
        featureImage.color = Color.white;

        if (packet.hasFeatureImage)
        {
            switch(packet.imageLoadType)
            {
                case ImageLoadType.Path:
                {
                    featureImage.sprite = Resources.Load<Sprite>(packet.featureImagePath);
                }
                break;
                case ImageLoadType.HeroAtlas:
                {
                    featureImage.sprite = CharacterDataUtility.Instance.GetCard(packet.featureHero);
                }
                break;
                case ImageLoadType.LootAtlas:
                {
                    featureImage.sprite = LootDataUtility.Instance.GetIcon(packet.featureLoot);
                }
                break;
                default:
                    Debug.LogError("Unhandled Type");
                break;
            }
            
            // The image fills the full width and a vertical band of the parent, measured as
            // fractions of its height. For example, an offset of 0.4 and a height of 0.5 give
            // anchors from 0.4 to 0.9.
            var rect = featureImage.GetComponent<RectTransform>();
            rect.anchorMin = new Vector2(0, packet.featureImageOffset);
            rect.anchorMax = new Vector2(1, packet.featureImageOffset + packet.featureImageHeight);

            // A sprite that failed to load hides the image.
            if(featureImage.sprite == null)
            {
                featureImage.gameObject.SetActive(false);
            }
        }

        var subName = string.Empty;
        
        // Only NewsBackgrounds backgrounds get the folder prefix; ResourcePath loads bgName as it
        // stands.
        if(packet.bgLoadType == BGLoadType.NewsBackgrounds)
        {
            subName = $"NewsBackgrounds/";
        }

        // A background that fails to load is shown as plain black instead of a tinted empty image.
        backgroundImage.sprite = Resources.Load<Sprite>(subName + packet.bgName);
        backgroundImage.color = packet.bgColor;

        if(backgroundImage.sprite == null)
        {
            backgroundImage.color = Color.black;
        }

        // Both vertical anchors are set to bgAnchor and the position is zero, so the image's pivot
        // line (bgPivot) sits at that fraction of the parent's height.
        var bgRect = backgroundImage.GetComponent<RectTransform>();
        bgRect.anchorMin = new Vector2(0, packet.bgAnchor);
        bgRect.anchorMax = new Vector2(1, packet.bgAnchor);
        bgRect.pivot = new Vector2(0.5f, packet.bgPivot);
        bgRect.anchoredPosition = Vector2.zero;

        hoodImage.enabled = packet.hasHood;
        hoodImage.color = packet.hoodColor;
        // Saved so the collapse animation fades the hood back to this packet's colour.
        curHoodColor = packet.hoodColor;
        hoodRect.anchorMin = new Vector2(0, packet.hoodHeight);

        contentPanelImage.enabled = packet.hasContentBG;
        contentPanelImage.color = packet.contentPanelBGColor;
        contentPanelRoot.anchorMax = new Vector2(1, packet.contentBGHeight);
        // Saved as the collapsed height that ExpandContentPanel returns to.
        curContentPanelHeight = contentPanelRoot.anchorMax;

        // Stops any expand animation left over from the previous packet and starts the new packet
        // collapsed, scrolled to the top.
        StopAllCoroutines();
        scroller.velocity = Vector2.zero;
        isExpanding = false;
        contentMode = ContentMode.Collapsed;
        
        subContentRoot.anchoredPosition = Vector2.zero;

        // Negative when the pool is already large enough, in which case the loop below creates
        // nothing. For example, with 3 pooled rows and 5 subcontents, 2 rows are cloned.
        var extraElements = packet.subcontents.Count - pooledSubContents.Count;
        // The template is deactivated before cloning, so the clones start inactive and are turned
        // on only when a subcontent is assigned to them.
        subcontentTemplate.SetActive(false);

        for (int i = 0; i < extraElements; i++)
        {
            var go = Instantiate(subcontentTemplate, subContentRoot.transform);
            pooledSubContents.Add(go.GetComponent<SubcontentRenderer>());
            go.name = "SubContent";
        }

        // Rows beyond the packet's subcontent count are hidden but kept for later packets. For
        // example, a packet with 1 subcontent and 5 pooled rows shows the first and hides the
        // other 4.
        for (int i = 0; i < pooledSubContents.Count; i++)
        {
            if(i < packet.subcontents.Count)
            {
                pooledSubContents[i].RenderSubcontent(packet.subcontents[i], langIndex);
                pooledSubContents[i].gameObject.SetActive(true);
            }
            else
            {
                pooledSubContents[i].gameObject.SetActive(false);
            }
        }

        // The button's parent object is toggled, so whatever is grouped with the button is hidden
        // along with it.
        infoButton.transform.parent.gameObject.SetActive(packet.hasInfoButton);
        redirectLink = packet.infoButtonLink;

        // Rebuild auto layout on next frame
        Invoke("RebuildLayout", 0.01f);

        MenuEventManager.Instance.ShowMenu("BulletinMenu");
    }

    /// <summary>
    /// Called through Invoke so the layout is rebuilt after the rows activated in RenderPacket. It
    /// then resets the scroll position again, since the rebuild can move the content.
    /// </summary>
    private void RebuildLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(subContentRoot);
        subContentRoot.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Runs on every scroll change, but only while a packet is loaded, no animation is running and
    /// the packet allows expanding. Scrolling the content up past expandThreshold expands the
    /// panel, and pulling it more than 100 units below the top collapses it.
    /// </summary>
    private void OnScroll(Vector2 delta)
    {
        if (newsPackets.Count > 0 && isExpanding == false && currentNewsPacket.isExpandable == true)
        {
            if (subContentRoot.anchoredPosition.y > currentNewsPacket.expandThreshold)
            {
                contentMode = ContentMode.Expanded;
                StopAllCoroutines();
                StartCoroutine(ExpandContentPanel());
            }
            else if (subContentRoot.anchoredPosition.y < -100)
            {
                contentMode = ContentMode.Collapsed;
                StopAllCoroutines();
                StartCoroutine(ExpandContentPanel());
            }
        }
    }

    /// <summary>
    /// Each frame it moves anchorMax and the two colours a fraction of the way toward their targets
    /// (RealTime.deltaTime times 10). At 60 fps that fraction is about 0.17, so going from 0.5 to
    /// 0.88 the first step reaches about 0.563. Once anchorMax equals the target, isExpanding is
    /// cleared and StopAllCoroutines ends the loop at its next yield.
    /// </summary>
    private IEnumerator ExpandContentPanel()
    {
        isExpanding = true;
        while (true)
        {
            if (contentMode == ContentMode.Expanded)
            {
                if (contentPanelRoot.anchorMax != targetExpansion)
                {
                    contentPanelRoot.anchorMax = Vector2.Lerp(contentPanelRoot.anchorMax, targetExpansion, RealTime.deltaTime * 10f);
                }
                else
                {
                    isExpanding = false;
                    StopAllCoroutines();
                }

                // The feature image and the hood fade out while expanded and back in when
                // collapsed, but only if the current packet has them.
                if(currentNewsPacket.hasFeatureImage == true)
                {
                    curFeatureImageColor.a = 0;
                }

                if(currentNewsPacket.hasHood == true)
                {
                    curHoodColor.a = 0;
                }
            }
            else
            {
                if (contentPanelRoot.anchorMax != curContentPanelHeight)
                {
                    contentPanelRoot.anchorMax = Vector2.Lerp(contentPanelRoot.anchorMax, curContentPanelHeight, RealTime.deltaTime * 10f);
                }
                else
                {
                    isExpanding = false;
                    StopAllCoroutines();
                }

                if(currentNewsPacket.hasFeatureImage == true)
                {
                    curFeatureImageColor.a = 1;
                }

                if(currentNewsPacket.hasHood == true)
                {
                    curHoodColor.a = 1;
                }
            }

            // These run even on the frame that reaches the target, before the coroutine stops at
            // the yield below.
            featureImage.color = Color.Lerp(featureImage.color, curFeatureImageColor, RealTime.deltaTime * 10f);
            hoodImage.color = Color.Lerp(hoodImage.color, curHoodColor, RealTime.deltaTime * 10f);
            yield return null;
        }
    }

    /// <summary>
    /// Moves to the next packet in newsPackets and closes the menu once the last packet is passed.
    /// </summary>
    private void OnOkButtonPressed()
    {
        AudioManager.Instance.Play("event:/UI/Confirm", 0f, default(Vector3));
        currentPacketIndex++;

        if(currentPacketIndex >= newsPackets.Count)
        {
            MenuEventManager.Instance.HideMenu("BulletinMenu");    
        }
        else
        {            
            RenderPacket(newsPackets[currentPacketIndex].Value, newsPackets[currentPacketIndex].Key);
        }
    }

    /// <summary>
    /// Closes the menu without showing the packets that remain.
    /// </summary>
    private void OnSkipButtonPressed()
    {
        AudioManager.Instance.Play("event:/UI/Back", 0f, default(Vector3));
        MenuEventManager.Instance.HideMenu("BulletinMenu");
    }

    /// <summary>
    /// Opens the packet's link as a KTPlay deep link or a web URL depending on linkMode; any other
    /// mode does nothing.
    /// </summary>
    private void OnInfoButtonPressed()
    {
        AudioManager.Instance.Play("event:/UI/Confirm", 0f, default(Vector3));
        switch(currentNewsPacket.linkMode)
        {
            case LinkMode.KTPlayDeepLink:
                KTPlay.OpenDeepLink(redirectLink);
            break;

            case LinkMode.WebLink:
                Application.OpenURL(redirectLink);
            break;
        }
    }

    #endregion

    #region UX Methods

    /// <summary>
    /// Static so it can be called without an instance. It hides the busy screen and shows a red,
    /// single-button prompt with a localized title and the given message.
    /// </summary>
    public static void ShowErrorAndQuit(string message)
    {
        BusyScreen.Instance.Hide();
        GenericPromptManager.Instance.ShowGenericPromptMenu(new GenericPromptData(
            /* Uh-oh! */ Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh).GetStringDataByIndex(GameManager.language),
            message,
            null,
            null,
            PopUpColor.RED,
            ButtonOption.SINGLE,
            null)
        );
    }

    #endregion
}
