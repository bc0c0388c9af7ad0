/*
 * Builds the Start, Home, Missions and Balls scenes and their shared prefabs in code. Register in
 * Scenes.cs calls MakeMenuPrefabs before registering the scene builders. MakeMenuPrefabs fills the
 * static prefab fields, and the builders later read those fields and hand them to controllers, so
 * the fields would be null if the builders ran first. Each builder makes a canvas with
 * Build.Basics, adds a scene controller object, and wires the controller's fields and click
 * callbacks to freshly built UI children. MakeBanner, Source and Option build the pieces that
 * repeat.
 */
using App.Components.UI;
using App.Components.World;
using App.Controllers.Scenes;
using TeltaVio.Components.UX;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The menu scenes (Start, Home, Missions, Balls) and the prefabs they instantiate: the feedback
    /// banners, the Christmas gift overlay, the mission cell and the ball cell.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Each field holds the component on a prefab object made once by MakeMenuPrefabs. The
        /// scene builders pass these references on to controllers and build no new prefabs.
        /// </summary>
        private static LoaderBanner sLoaderPrefab;
        private static NotificationBanner sNotificationPrefab;
        private static ChristmasGiftController sChristmasGiftPrefab;
        private static MissionCell sMissionCellPrefab;
        private static BallScrollviewCell sBallCellPrefab;

        // MARK: - Prefabs

        static void MakeMenuPrefabs()
        {
            // The loader banner goes through the same MakeBanner path, which requires LoaderBanner
            // to derive from NotificationBanner. It differs only in its label name and the
            // spinSpeed set after it.
            sNotificationPrefab = MakeBanner<NotificationBanner>("NotificationBanner", "NotificationLabel");
            sLoaderPrefab = MakeBanner<LoaderBanner>("LoaderBanner", "LoaderLabel");
            sLoaderPrefab.spinSpeed = 360f;

            // Christmas gift overlay
            var gift = Build.Prefab("ChristmasGiftOverlay", true);
            // The controller is added before the children so that its own OnClickGetIt method can
            // be passed as the GetButton callback.
            sChristmasGiftPrefab = gift.AddComponent<ChristmasGiftController>();
            sChristmasGiftPrefab.ballImage = Build.UI<Image>("BallImage", gift.transform);
            sChristmasGiftPrefab.getButton = Build.Button("GetButton", gift.transform, sChristmasGiftPrefab.OnClickGetIt);

            // Mission cell
            var cell = Build.Prefab("MissionCell", true);
            // The Image and Button on the root make the whole cell the clickable area, with the
            // borders, background, index and banner built as its children.
            cell.AddComponent<Image>();
            cell.AddComponent<Button>();
            sMissionCellPrefab = cell.AddComponent<MissionCell>();
            sMissionCellPrefab.cellBordersImage = Build.UI<Image>("CellBorders", cell.transform);
            sMissionCellPrefab.cellBackgroundImage = Build.UI<Image>("CellBackground", cell.transform);
            sMissionCellPrefab.indexLabel = Build.Label("IndexLabel", cell.transform);
            sMissionCellPrefab.bannerBackgroundImage = Build.UI<Image>("Banner", cell.transform);
            // BannerLabel is parented to the banner image rather than the cell root, so it is
            // placed inside the banner.
            sMissionCellPrefab.bannerLabel = Build.Label("BannerLabel", sMissionCellPrefab.bannerBackgroundImage.transform);

            // Ball cell
            var ballCell = Build.Prefab("BallCell", true);
            // BallScrollview.UpdateData calls GetComponent<Button> on each cloned cell to attach
            // its focus listener. Without this Button on the root, that lookup returns null.
            ballCell.AddComponent<Image>();
            ballCell.AddComponent<Button>();
            sBallCellPrefab = ballCell.AddComponent<BallScrollviewCell>();
            sBallCellPrefab.ballImage = Build.UI<Image>("BallLargeImage", ballCell.transform);
            sBallCellPrefab.nameLabel = Build.Label("NameLabel", ballCell.transform);
            sBallCellPrefab.stateLabel = Build.Label("StateLabel", ballCell.transform);
        }

        /// <summary>A banner whose Show/Hide clips call back at their start and end.</summary>
        private static T MakeBanner<T>(string name, string labelName) where T : NotificationBanner
        {
            var go = Build.Prefab(name, true);
            // Each clip gets an event at 0 s and at 0.3 s. Animator events call the named method
            // on the components of the same object, so these four names must match methods on the
            // banner type T.
            var animator = go.AddComponent<Animator>();
            animator.AddEvent("Show", 0f, "OnShowAnimationDidBegin");
            animator.AddEvent("Show", 0.3f, "OnShowAnimationDidFinish");
            animator.AddEvent("Hide", 0f, "OnHideAnimationDidBegin");
            animator.AddEvent("Hide", 0.3f, "OnHideAnimationDidFinish");
            var banner = go.AddComponent<T>();
            // Both banner types bind their NotificationButton to the OnNotificationDidClick they
            // inherit from NotificationBanner.
            banner.button = Build.Button("NotificationButton", go.transform, banner.OnNotificationDidClick);
            banner.icon = Build.UI<Image>("Icon", go.transform);
            banner.label = Build.Label(labelName, go.transform);
            return banner;
        }

        // MARK: - Start

        static void BuildStart()
        {
            // The Start scene uses neither the canvas nor the out value from Build.Basics. The
            // banners get their own canvas below.
            Build.Basics(out _);
            Build.Object("StartSceneController").AddComponent<StartSceneController>();

            // Feedback banners, on a canvas of their own
            var hudObject = Build.UI("FeedbackHUD");
            // The HUD object carries its own Canvas. Its Root rect and both banner prefabs are
            // stored on the FeedbackHUD component.
            hudObject.AddComponent<Canvas>();
            var hud = hudObject.AddComponent<FeedbackHUD>();
            hud.loaderPrefab = sLoaderPrefab;
            hud.notificationPrefab = sNotificationPrefab;
            hud.rootTransform = Build.UI("Root", hudObject.transform).GetComponent<RectTransform>();

            // Crowd, music and cues
            var ambient = Build.Object("AmbientSound").AddComponent<AmbientSound>();
            // Crowd and music loop and start on their own. Applause and Miscellaneous wait to be
            // played. Miscellaneous is given no clip name, and the clips below are separate fields
            // on AmbientSound.
            ambient.crowdSource = Source("Crowd", ambient.transform, "crowd", true);
            ambient.musicSource = Source("Music", ambient.transform, "music", true);
            ambient.applauseSource = Source("Applause", ambient.transform, "applause", false);
            ambient.miscellaneousSource = Source("Miscellaneous", ambient.transform, null, false);
            ambient.unlockedBallClip = Build.Clip("unlocked_ball");
            ambient.buzzerClip = Build.Clip("buzzer");
            ambient.fireball1Clip = Build.Clip("fireball1");
            ambient.fireball2Clip = Build.Clip("fireball2");
            ambient.fireball3Clip = Build.Clip("fireball3");
            ambient.fireball4Clip = Build.Clip("fireball4");

            // Backdrop: LCD screen, gradient and audience flashes
            var scenery = Build.Object("BackgroundScenery");
            // The LCD sprite sits on the scenery root, while the gradient and the flash particle
            // system are child objects that BackgroundScenery references.
            scenery.AddComponent<SpriteRenderer>().sprite = Build.Sprite("lcd");
            var backdrop = scenery.AddComponent<BackgroundScenery>();
            backdrop.gradientRenderer = Build.Object("Gradient", scenery.transform).AddComponent<SpriteRenderer>();
            backdrop.gradientRenderer.sprite = Build.Sprite("gradient");
            backdrop.flashSystem = Build.Object("Flashes", scenery.transform).AddComponent<ParticleSystem>();
        }

        private static AudioSource Source(string name, Transform parent, string clip, bool loop)
        {
            // loop doubles as playOnAwake, so a looping source starts when the scene loads and a
            // one-shot source stays silent until played.
            var source = Build.Sound(Build.Object(name, parent), clip);
            source.loop = loop;
            source.playOnAwake = loop;
            return source;
        }

        // MARK: - Home

        static void BuildHome()
        {
            // Unlike Start, Home keeps the canvas from Build.Basics and hands it to the
            // controller.
            var canvas = Build.Basics(out _);
            var home = Build.Object("HomeSceneController").AddComponent<HomeSceneController>();
            home.canvas = canvas;

            // Logo
            var logo = Build.UI<Image>("Logo", canvas.transform);
            // The logo gets its own Animator, which the controller holds together with the logo's
            // RectTransform.
            home.logoAnimator = logo.gameObject.AddComponent<Animator>();
            home.logoRectTransform = logo.rectTransform;

            // Best score
            home.highscorePanel = Build.UI<CanvasGroup>("HighscorePanel", canvas.transform);
            home.highscoreLabel = Build.Label("HighscoreLabel", home.highscorePanel.transform);

            // Play
            home.playPanel = Build.UI<CanvasGroup>("PlayPanel", canvas.transform);
            home.soloplayerButton = Build.Button("SoloplayerButton", home.playPanel.transform, home.OnSoloplayerButtonDidClick);

            // Footer: missions, balls (with its badge), leaderboards, achievements
            home.footerPanel = Build.UI<CanvasGroup>("FooterPanel", canvas.transform);
            // The Missions and Achievements buttons are not stored on the controller. Only their
            // click callbacks connect them.
            Build.Button("MissionsButton", home.footerPanel.transform, home.OnMissionsButtonDidClick);
            var ballsButton = Build.Button("BallsButton", home.footerPanel.transform, home.OnBallsButtonDidClick);
            // The badge is a child of BallsButton, so it is placed on that button. FrameLabel is
            // set to the New type, and its text goes in BallsBadgeLabel.
            var badge = Build.UI<Image>("BallsBadge", ballsButton.transform);
            home.ballsBadge = badge.gameObject.AddComponent<FrameLabel>();
            home.ballsBadge.type = FrameLabel.Type.New;
            home.ballsBadge.label = Build.Label("BallsBadgeLabel", badge.transform);
            var leaderboards = Build.Button("LeaderboardsButton", home.footerPanel.transform, home.OnLeaderboardsButtonDidClick);
            home.leaderboardsButton = leaderboards.gameObject.AddComponent<GenericButton>();
            // The explicit cast throws InvalidCastException if the button's transform is not a
            // RectTransform.
            home.leaderboardsButton.buttonTransform = (RectTransform)leaderboards.transform;
            Build.Button("AchievementsButton", home.footerPanel.transform, home.OnAchievementsButtonDidClick);

            // No-ads corner button, showing the price
            var noAds = Build.Button("NoAdsButton", canvas.transform, home.OnNoAdsButtonDidClick);
            home.noAdsButton = noAds.gameObject.AddComponent<NoAdsButton>();
            home.noAdsButton.buttonTransform = (RectTransform)noAds.transform;
            home.noAdsButton.label = Build.Label("NoAdsPriceLabel", noAds.transform);

            // Settings corner panel: its button, then the options in the order of the controller's indexes
            var panel = Build.UI<SettingsPanel>("SettingsPanel", canvas.transform);
            panel.gameObject.AddComponent<VerticalLayoutGroup>();
            panel.spacing = 10f;
            panel.animationDuration = 0.3f;
            panel.slideSoundKey = "slide";
            // The settings button is built with no callback, unlike the other buttons. Its size is
            // fixed at 80 by 80.
            panel.settingsButton = Build.Button("SettingsButton", panel.transform);
            ((RectTransform)panel.settingsButton.transform).sizeDelta = new Vector2(80f, 80f);
            var sound = Option<SettingsPanelSoundOption>("SoundOption", panel.transform);
            sound.icon = Build.UI<Image>("SoundIcon", sound.transform);
            sound.onSprite = Build.Sprite("settings.sound.on");
            sound.offSprite = Build.Sprite("settings.sound.off");
            sound.animationDuration = 0.3f;
            sound.automaticSync = true;
            var vibrate = Option<SettingsPanelVibrateOption>("VibrateOption", panel.transform);
            vibrate.icon = Build.UI<Image>("VibrateIcon", vibrate.transform);
            vibrate.onSprite = Build.Sprite("settings.vibrate.on");
            vibrate.offSprite = Build.Sprite("settings.vibrate.off");
            vibrate.animationDuration = 0.3f;
            vibrate.automaticSync = true;
            var leaderboardsOption = Option<SettingsPanelLeaderboardsOption>("LeaderboardsOption", panel.transform);
            var restore = Option<SettingsPanelOption>("RestoreOption", panel.transform);
            var replayKit = Option<SettingsPanelReplayKitOption>("ReplayKitOption", panel.transform);
            replayKit.icon = Build.UI<Image>("ReplayKitIcon", replayKit.transform);
            replayKit.onSprite = Build.Sprite("settings.replaykit.on");
            replayKit.offSprite = Build.Sprite("settings.replaykit.off");
            replayKit.animationDuration = 0.3f;
            replayKit.automaticSync = true;
            // The array holds five options in this order: sound, vibrate, leaderboards, restore,
            // replay kit. Inserting or reordering an option shifts the index of every option after
            // it. Leaderboards and restore get no icon or sprites.
            panel.options = new SettingsPanelOption[] { sound, vibrate, leaderboardsOption, restore, replayKit };
            home.settingsPanel = panel;

            home.christmasGiftOverlayPrefab = sChristmasGiftPrefab;
        }

        private static T Option<T>(string name, Transform parent) where T : SettingsPanelOption
        {
            // Every option is a button with a CanvasGroup, and is enabled for both Android and
            // iOS.
            var go = Build.Button(name, parent).gameObject;
            go.AddComponent<CanvasGroup>();
            var option = go.AddComponent<T>();
            option.android = true;
            option.ios = true;
            return option;
        }

        // MARK: - Missions

        static void BuildMissions()
        {
            var canvas = Build.Basics(out _);
            var missions = Build.Object("MissionsSceneController").AddComponent<MissionsSceneController>();
            missions.backButton = Build.Button("BackButton", canvas.transform, missions.OnBackButtonDidClick);
            missions.titleLabel = Build.Label("TitleLabel", canvas.transform, "Missions");

            var scroll = Build.UI<ScrollRect>("MissionCollectionView", canvas.transform);
            var grid = Build.UI<GridLayoutGroup>("Content", scroll.transform);
            // With no padding, n rows take n × 200 + (n − 1) × 20 units. For example, 3 rows take
            // 600 + 40 = 640.
            grid.cellSize = new Vector2(200f, 200f);
            grid.spacing = new Vector2(20f, 20f);
            // The ScrollRect moves the grid's rect as its content. The cells are instantiated from
            // the collection view's cellPrefab into the grid.
            scroll.content = (RectTransform)grid.transform;
            missions.collectionView = scroll.gameObject.AddComponent<MissionCollectionView>();
            missions.collectionView.cellPrefab = sMissionCellPrefab;
            missions.collectionView.gridLayout = grid;
        }

        // MARK: - Balls

        static void BuildBalls()
        {
            var canvas = Build.Basics(out _);
            var balls = Build.Object("BallsSceneController").AddComponent<BallsSceneController>();
            balls.backButton = Build.Button("BackButton", canvas.transform, balls.OnBackButtonDidClick);

            // Cells are instantiated under Content. BallScrollview.OnFocusedCell calls
            // controller.OnItemSelected on every focus, so the controller must be set before the
            // first UpdateData.
            var list = Build.UI<BallScrollview>("BallScrollview", canvas.transform);
            list.cellPrefab = sBallCellPrefab;
            list.content = Build.UI("Content", list.transform).transform;
            list.controller = balls;
            // The BallImage button is not stored anywhere. Only its callback to the controller
            // links it.
            Build.Button("BallImage", list.transform, balls.OnBallImageDidClick);
            // The Select and Buy buttons sit on the canvas rather than inside the list.
            // BallScrollview only switches them on and off for the focused skin.
            list.selectButton = Build.Button("SelectButton", canvas.transform, balls.OnSelectButtonDidClick);
            list.buyButton = Build.Button("BuyButton", canvas.transform, balls.OnBuyButtonDidClick);
            balls.ballScrollView = list;
        }
    }
}
