/*
 * Builds the play area in code: the Game and GameOver scenes and every prefab their controllers
 * instantiate. MakeGamePrefabs creates the prefab roots through Build.Prefab and keeps their main
 * components in the static fields below. BuildGame only copies those fields into GameController,
 * TapHandler, Tuto and GameSceneController, so MakeGamePrefabs must run first; otherwise every
 * prefab reference it assigns is null. The small helpers (MakeBall, Particles, Score,
 * SpritePrefab, World, Localized) each create one object with its components and set its inspector
 * values. BuildGameOver needs none of the prefabs and wires the results overlay's clip events and
 * buttons by itself.
 */
using App.Components.UI;
using App.Components.World;
using App.Controllers.Logic;
using App.Controllers.Overlays;
using App.Controllers.Scenes;
using TeltaVio.Components.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The play area: the Game and GameOver scenes, and the prefabs their code instantiates (the
    /// ball skins, the pause and chance overlays, the mode UIs, the tutorial's pieces, the tap effect).
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Set once by MakeGamePrefabs and only read by BuildGame; each field is null until
        /// MakeGamePrefabs has run.
        /// </summary>
        private static PauseOverlayController sPauseOverlayPrefab;
        private static ChanceOverlayController sChanceOverlayPrefab;
        private static EndlessModeUI sEndlessModeUIPrefab;
        private static MissionModeUI sMissionModeUIPrefab;
        private static ChallengeModeUI sChallengeModeUIPrefab;
        private static TapEffect sTapEffectPrefab;
        /// <summary>
        /// These prefabs carry no script of their own, only a SpriteRenderer or a TextMeshPro, so
        /// they are kept as plain GameObjects.
        /// </summary>
        private static GameObject sTapFeedbackPrefab, sDashPrefab, sDashBallPrefab, sArrowPrefab, sTutoLabelPrefab;

        // MARK: - Prefabs

        static void MakeGamePrefabs()
        {
            // Ball skins, named as Bundles/Balls and Bundles/Missions name their prefabs.
            var classic = MakeBall<ClassicBall>("ClassicBall");
            // Each particle system sits on a child object of the ball prefab, so an instance of
            // the ball carries its own copies.
            classic.glowSystem = Particles("Glow", classic);
            classic.ashesSystem = Particles("Ashes", classic);
            // Glow and ashes serve as both the smoke and the fire particle sets; the normal set is
            // left empty.
            ModeParticles(classic, classic.glowSystem, classic.ashesSystem);

            var orange = MakeBall<OrangeBall>("OrangeBall");
            orange.glowSystem = Particles("Glow", orange);
            orange.ashesSystem = Particles("Ashes", orange);
            orange.dropSystem = Particles("Drops", orange);
            // Orange adds drops, so all three systems run in smoke and fire modes.
            ModeParticles(orange, orange.glowSystem, orange.ashesSystem, orange.dropSystem);

            var snowball = MakeBall<Snowball>("Snowball");
            snowball.glowSystem = Particles("Glow", snowball);
            snowball.snowSystem = Particles("Snow", snowball);
            snowball.ashesSystem = Particles("Ashes", snowball);
            // Inspector values for the snowball's trail in its smoke and fire looks.
            snowball.trailFireColor = new Color(1f, 0.6f, 0.1f);
            snowball.trailSmokeColor = Color.white;
            ModeParticles(snowball, snowball.glowSystem, snowball.ashesSystem);
            // Must come after ModeParticles, which resets normalParticleSystems to an empty array;
            // swapping the two lines would drop the snow from the normal look.
            snowball.normalParticleSystems = new[] { snowball.snowSystem };

            var christmas = MakeBall<ChristmasBall>("ChristmasBall");
            christmas.glowSystem = Particles("Glow", christmas);
            christmas.dropSystem = Particles("Drops", christmas);
            // Emission rates for the drop system in the smoke and fire looks, unlike the other
            // skins.
            christmas.dropSmokeEmissionRate = 6f;
            christmas.dropFireEmissionRate = 20f;
            ModeParticles(christmas, christmas.glowSystem, christmas.dropSystem);

            // Overlays: their clips call back when shown and hidden; they hide themselves on an
            // action (nothing else hides them).
            var pause = Build.Prefab("PauseOverlay", true);
            // The prefab root was made with a RectTransform (ui true), so the two buttons created
            // under it are laid out as UI.
            sPauseOverlayPrefab = pause.AddComponent<PauseOverlayController>();
            sPauseOverlayPrefab.exitButton = Build.Button("ExitButton", pause.transform);
            sPauseOverlayPrefab.playButton = Build.Button("PlayButton", pause.transform);
            // autoHide lets the overlay hide itself after a button action; nothing else in these
            // scenes hides it.
            sPauseOverlayPrefab.autoHide = true;
            // Adds the events at 0.25 s into the Show and Hide clips that report the end of each
            // animation back to the controller.
            OverlayClips(pause.AddComponent<Animator>());

            var chance = Build.Prefab("ChanceOverlay", true);
            sChanceOverlayPrefab = chance.AddComponent<ChanceOverlayController>();
            sChanceOverlayPrefab.titleLabel = Build.Label("TitleLabel", chance.transform);
            sChanceOverlayPrefab.countdownLabel = Build.Label("CountdownLabel", chance.transform);
            sChanceOverlayPrefab.skipButton = Build.Button("SkipButton", chance.transform);
            sChanceOverlayPrefab.chanceButton = Build.Button("ChanceButton", chance.transform);
            sChanceOverlayPrefab.autoHide = true;
            // Same clip events as the pause overlay, so it reports its show and hide the same way.
            OverlayClips(chance.AddComponent<Animator>());

            // Mode UIs.
            var endless = Build.Prefab("EndlessModeUI", true);
            sEndlessModeUIPrefab = endless.AddComponent<EndlessModeUI>();
            // The gauge draws three stacked images, background, content and foreground, all
            // children of its own object.
            var gauge = Build.UI<TimeGauge>("TimeGauge", endless.transform);
            gauge.backgroundImage = Build.UI<Image>("GaugeBackground", gauge.transform);
            gauge.contentImage = Build.UI<Image>("GaugeContent", gauge.transform);
            gauge.foregroundImage = Build.UI<Image>("GaugeForeground", gauge.transform);
            gauge.normalColor = Color.white;
            gauge.warningColor = new Color(1f, 0.25f, 0.2f);
            // Inspector values left for TimeGauge to interpret, along with its normal color,
            // warning color and blink frequency.
            gauge.warningThreshold = 0.3f;
            gauge.blinkFrequency = 0.2f;
            sEndlessModeUIPrefab.timeGauge = gauge;
            // The Animator sits on the gauge's own object, not on the mode UI root.
            sEndlessModeUIPrefab.timeGaugeAnimator = gauge.gameObject.AddComponent<Animator>();
            // Score returns the panel, whose label starts at "0"; the Animator goes on the panel's
            // object.
            sEndlessModeUIPrefab.scoreLabel = Score("ScorePanel", "ScoreLabel", endless.transform);
            sEndlessModeUIPrefab.scoreLabelAnimator = sEndlessModeUIPrefab.scoreLabel.gameObject.AddComponent<Animator>();

            var mission = Build.Prefab("MissionModeUI", true);
            sMissionModeUIPrefab = mission.AddComponent<MissionModeUI>();
            sMissionModeUIPrefab.countLabel = Score("CountPanel", "CountLabel", mission.transform);
            sMissionModeUIPrefab.countDescriptionLabel = Build.Label("CountDescriptionLabel", mission.transform);
            // The mission header nests an icon view (index and title labels) and a vertical right
            // panel holding the instructions and the time bar.
            var header = Build.UI<MissionHeaderPanel>("MissionHeader", mission.transform);
            var icon = Build.UI<MissionIconView>("MissionIcon", header.transform);
            icon.backgroundImage = icon.gameObject.AddComponent<Image>();
            icon.indexLabel = Build.Label("MissionIndexLabel", icon.transform);
            icon.titleLabel = Build.Label("MissionTitleLabel", icon.transform, "MISSION");
            header.iconView = icon;
            // The layout group is assigned through its field mRightLayoutGroup, and its transform
            // is reused as rightPanelRect below.
            header.mRightLayoutGroup = Build.UI<VerticalLayoutGroup>("RightPanel", header.transform);
            // The cast cannot yield null, because Build.UI always creates the object with a
            // RectTransform.
            header.rightPanelRect = header.mRightLayoutGroup.transform as RectTransform;
            header.instructionsLabel = Build.Label("InstructionsLabel", header.rightPanelRect);
            var timeBar = Build.UI<MissionTimeBar>("MissionTimeBar", header.rightPanelRect);
            timeBar.bordersImage = timeBar.gameObject.AddComponent<Image>();
            timeBar.sliderImage = Build.UI<Image>("TimeBarSlider", timeBar.transform);
            timeBar.normalColor = Color.white;
            timeBar.warningColor = new Color(1f, 0.25f, 0.2f);
            timeBar.warningThreshold = 0.25f;
            // Inspector values for the mission time bar; the warning color starts at 0.25 here,
            // against 0.3 for the endless gauge.
            timeBar.animationDuration = 0.1f;
            header.timeBar = timeBar;
            sMissionModeUIPrefab.header = header;

            var challenge = Build.Prefab("ChallengeModeUI", true);
            sChallengeModeUIPrefab = challenge.AddComponent<ChallengeModeUI>();
            sChallengeModeUIPrefab.countdownLabel = Score("CountdownPanel", "CountdownLabel", challenge.transform);
            var challengeHeader = Build.UI<ChallengeHeaderPanel>("ChallengeHeader", challenge.transform);
            var bar = Build.UI<ChallengeScoreBar>("ChallengeScoreBar", challengeHeader.transform);
            bar.backgroundImage = bar.gameObject.AddComponent<Image>();
            bar.sliderImage = Build.UI<Image>("ScoreBarSlider", bar.transform);
            // The score bar's slider starts half filled, its initial position between the player's
            // and the opponent's scores.
            bar.sliderImage.fillAmount = 0.5f;
            bar.playerScoreLabel = Score("PlayerScorePanel", "PlayerScoreLabel", bar.transform);
            bar.opponentScoreLabel = Score("OpponentScorePanel", "OpponentScoreLabel", bar.transform);
            bar.animationDuration = 0.25f;
            challengeHeader.scoreBar = bar;
            sChallengeModeUIPrefab.header = challengeHeader;

            // The tutorial's path pieces (world sprites) and its labels (world text).
            sTapFeedbackPrefab = SpritePrefab("TutoTapFeedback");
            sDashPrefab = SpritePrefab("TutoDash");
            sDashBallPrefab = SpritePrefab("TutoDashBall");
            sArrowPrefab = SpritePrefab("TutoArrow");
            // Made without the UI flag, so the label is world text (TextMeshPro), not a canvas
            // label.
            sTutoLabelPrefab = Build.Prefab("TutoLabel");
            sTutoLabelPrefab.AddComponent<TextMeshPro>();

            // The tap effect behind a smoking ball.
            var effect = SpritePrefab("TapEffect");
            effect.AddComponent<Animator>();
            // The Animator is added before TapEffect, so it is already on the object when the
            // TapEffect component is created.
            sTapEffectPrefab = effect.AddComponent<TapEffect>();
        }

        /// <summary>
        /// Every skin shares this body: tag "Ball", a rigid body, a circle collider, a renderer and
        /// an animator. Its three sprites are loaded by suffix, so "Snowball" needs
        /// "Snowball.normal", "Snowball.smoke" and "Snowball.fire"; Resources.Load returns null for
        /// a name it cannot find.
        /// </summary>
        static T MakeBall<T>(string name) where T : Ball
        {
            var go = Build.Prefab(name);
            go.tag = "Ball";
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>();
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            // The nets' cloth collides with this sphere (GameController.SetupBall).
            Build.Object("NetCollider", go.transform).AddComponent<SphereCollider>();
            var ball = go.AddComponent<T>();
            ball.normalBallSprite = Build.Sprite(name + ".normal");
            ball.smokeBallSprite = Build.Sprite(name + ".smoke");
            ball.fireBallSprite = Build.Sprite(name + ".fire");
            return ball;
        }

        static ParticleSystem Particles(string name, Component owner)
        {
            // The new object is parented to the owner's transform, so the system belongs to the
            // ball's hierarchy.
            return Build.Object(name, owner.transform).AddComponent<ParticleSystem>();
        }

        static void ModeParticles(Ball ball, params ParticleSystem[] systems)
        {
            // An empty array rather than null, so code that loops over the normal set finds
            // nothing instead of failing.
            ball.normalParticleSystems = new ParticleSystem[0];
            // The smoke and fire modes get the same array instance, not two copies.
            ball.smokeParticleSystems = systems;
            ball.fireParticleSystems = systems;
        }

        static void OverlayClips(Animator animator)
        {
            // The method names are the receiver methods the animation events invoke, 0.25 s into
            // each clip.
            animator.AddEvent("Show", 0.25f, "AnimationShowDidFinish");
            animator.AddEvent("Hide", 0.25f, "AnimationHideDidFinish");
        }

        static ScorePanel Score(string name, string labelName, Transform parent)
        {
            // A score panel with one label starting at "0" and a 0.25 s animation; it is used for
            // the endless, mission and challenge counters.
            var panel = Build.UI<ScorePanel>(name, parent);
            panel.scoreLabel = Build.Label(labelName, panel.transform, "0");
            panel.animationDuration = 0.25f;
            return panel;
        }

        static GameObject SpritePrefab(string name)
        {
            var go = Build.Prefab(name);
            go.AddComponent<SpriteRenderer>().sprite = Build.Sprite(name);
            return go;
        }

        /// <summary>
        /// Creates a world object (no RectTransform) with one component; with no parent it lands at
        /// the scene root.
        /// </summary>
        static T World<T>(string name, Transform parent = null) where T : Component
        {
            return Build.Object(name, parent).AddComponent<T>();
        }

        // MARK: - Game

        static void BuildGame()
        {
            Camera camera;
            var canvas = Build.Basics(out camera);
            // CameraShake moves the main camera's own transform.
            var shake = camera.gameObject.AddComponent<CameraShake>();
            shake.camTransform = camera.transform;
            // A second root canvas; the combo panels go on it rather than on the main canvas that
            // holds the pause button and the mode UIs.
            var backgroundCanvas = Build.UI<Canvas>("BackgroundCanvas", null);

            var game = World<GameController>("GameController");
            game.cameraShake = shake;

            // Host.Ground sends its collision messages to this object's collider, or to Ceil's
            // under reversed gravity.
            var ground = World<Ground>("Ground");
            ground.gameObject.AddComponent<BoxCollider2D>();
            ground.gameObject.AddComponent<SpriteRenderer>().sprite = Build.Sprite("ground");
            Build.Sound(ground.gameObject, "ground.bounce");
            ground.colliderHeight = 1f;
            game.ground = ground;

            // The ceiling has a collider but no sprite or sound; Host treats it as the landing
            // surface when Physics2D.gravity.y is positive.
            var ceil = World<Ceil>("Ceil");
            ceil.gameObject.AddComponent<BoxCollider2D>();
            ceil.colliderHeight = 1f;
            game.ceil = ceil;

            // The out arguments write the detector, cloth and net straight into the
            // GameController's fields for that side.
            game.leftBasket = MakeBasket("LeftBasket", false, out game.leftBallDetector, out game.leftNetCloth, out game.leftBasketNet);
            game.rightBasket = MakeBasket("RightBasket", true, out game.rightBallDetector, out game.rightNetCloth, out game.rightBasketNet);

            game.comboPanelLeft = MakeCombo("LeftCombo", backgroundCanvas.transform);
            game.comboPanelRight = MakeCombo("RightCombo", backgroundCanvas.transform);

            var tapHandler = World<TapHandler>("TapHandler");
            Build.Sound(tapHandler.gameObject, "tap");
            // Inspector value for the impulse TapHandler gives the ball on a tap: 2.5 on x, 9 on
            // y.
            tapHandler.impulseForce = new Vector2(2.5f, 9f);
            tapHandler.effectPrefab = sTapEffectPrefab;
            game.tapHandler = tapHandler;

            var shadow = World<FollowingShadow>("BallShadow");
            shadow.gameObject.AddComponent<SpriteRenderer>().sprite = Build.Sprite("ball.shadow");
            // The shadow follows the ball along the ground's transform and does not scale below
            // 0.3.
            shadow.baseline = ground.transform;
            shadow.minimumScale = 0.3f;
            game.ballShadow = shadow;

            var tuto = World<Tuto>("Tuto");
            // The tutorial only points at the right basket; the field name tapFeedbakPrefab is
            // used as it stands.
            tuto.basket = game.rightBasket.gameObject;
            tuto.tapFeedbakPrefab = sTapFeedbackPrefab;
            tuto.dashPrefab = sDashPrefab;
            tuto.dashBallPrefab = sDashBallPrefab;
            tuto.arrowPrefab = sArrowPrefab;
            tuto.tutoLabelPrefab = sTutoLabelPrefab;
            game.tuto = tuto;

            var scene = World<GameSceneController>("GameSceneController");
            scene.canvas = canvas;
            scene.backgroundCanvas = backgroundCanvas;
            scene.gameController = game;
            scene.pauseOverlayPrefab = sPauseOverlayPrefab;
            scene.chanceOverlayPrefab = sChanceOverlayPrefab;
            scene.endlessModeUIPrefab = sEndlessModeUIPrefab;
            scene.missionModeUIPrefab = sMissionModeUIPrefab;
            scene.challengeModeUIPrefab = sChallengeModeUIPrefab;
            // The click goes straight to the scene controller's handler; Host.Click finds this
            // button by its name, "PauseButton".
            scene.pauseButton = Build.Button("PauseButton", canvas.transform, scene.OnPauseButtonDidClick);
            // Shown by PrepareUI once a game config has arrived.
            scene.pauseButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// A basket with its net (cloth), hoop rims, back panel and ball detector; every collider is
        /// off until the basket is targeted (Basket.ToggleSlide).
        /// </summary>
        static Basket MakeBasket(string name, bool right, out BallDetector detector, out Cloth cloth, out BasketNet basketNet)
        {
            // The Animator sits on the basket root; isLocatedRight tells the two baskets apart.
            var basket = World<Basket>(name);
            basket.gameObject.AddComponent<Animator>();
            basket.isLocatedRight = right;

            var net = Build.Object("Net", basket.transform);
            cloth = net.AddComponent<Cloth>();
            // The net's mesh renderer loads a "net" material resource; the cloth simulates that
            // mesh.
            net.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Resources.Load<Material>("net");
            basketNet = net.AddComponent<BasketNet>();
            basketNet.tintColor = Color.white;
            basket.net = net;

            var hoop = Build.Object("Hoop", basket.transform);
            hoop.AddComponent<Hoop>();
            Build.Sound(hoop, "hoop.hit");
            // Two rim colliders on the hoop object, both created disabled and left at default
            // offsets.
            hoop.AddComponent<CircleCollider2D>().enabled = false;
            hoop.AddComponent<CircleCollider2D>().enabled = false;
            basket.hoop = hoop;

            var backPanel = Build.Object("BackPanel", basket.transform);
            backPanel.AddComponent<Backboard>();
            Build.Sound(backPanel, "backboard.hit");
            // The back panel's collider also starts off, like the rims and the detector trigger.
            backPanel.AddComponent<BoxCollider2D>().enabled = false;
            basket.backPanel = backPanel;

            // Host.Hoop picks the detector whose Collider2D is enabled, so before any basket is
            // targeted no detector can score.
            detector = World<BallDetector>("BallDetector", basket.transform);
            detector.gameObject.AddComponent<ParticleSystem>();
            Build.Sound(detector.gameObject, "swish");
            var trigger = detector.gameObject.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.enabled = false;
            // The basket keeps the same trigger instance, the only collider on the detector's
            // object.
            basket.ballDetectorCollider = trigger;
            return basket;
        }

        static Combo MakeCombo(string name, Transform parent)
        {
            var combo = Build.UI<Combo>(name, parent);
            // The combo label is named after its panel, e.g. "LeftComboLabel".
            combo.label = Build.Label(name + "Label", combo.transform);
            return combo;
        }

        // MARK: - GameOver

        static void BuildGameOver()
        {
            Camera camera;
            var canvas = Build.Basics(out camera);

            var overlay = Build.UI<GameOverController>("GameOverOverlay", canvas.transform);
            var animator = overlay.gameObject.AddComponent<Animator>();
            // Each two-step clip fires a mid-clip request at 0.25 s and a finish at 0.5 s; ShowXP
            // starts its fill at 0 s.
            animator.AddEvent("ShowScore", 0.25f, "AnimationDidRequestHighscorePanelDisplay");
            animator.AddEvent("ShowScore", 0.5f, "AnimationShowScoreDidFinish");
            animator.AddEvent("ShowNewHighscore", 0.25f, "AnimationDidRequestAudienceFlashesDisplay");
            animator.AddEvent("ShowNewHighscore", 0.5f, "AnimationShowNewHighscoreDidFinish");
            animator.AddEvent("ShowXP", 0f, "AnimationShowXPStart");
            animator.AddEvent("ShowXP", 0.5f, "AnimationShowXPDidFinish");
            // A new bar: set up for the next skin, then fill again with the XP left.
            animator.AddEvent("ShowNewProgressBar", 0.25f, "SetProgressbar");
            // This clip ends with the same finish event as ShowXP, so a new bar is followed just
            // as the first one is.
            animator.AddEvent("ShowNewProgressBar", 0.5f, "AnimationShowXPDidFinish");
            animator.AddEvent("Hide", 0.5f, "AnimationHideDidFinish");
            // autoDismiss lets the overlay close itself; no other code here hides it.
            overlay.autoDismiss = true;

            overlay.scoreLabel = Build.Label("ScoreLabel", overlay.transform);
            overlay.missionResultLabel = Build.Label("MissionResultLabel", overlay.transform);
            overlay.newHighscoreLabel = Localized("NewHighscoreLabel", overlay.transform, "common.new");

            // XPLabels and ProgressBar are bare UI objects used as groups, so they can be shown or
            // hidden as one.
            overlay.xpLabels = Build.UI("XPLabels", overlay.transform);
            overlay.currentXPLabel = Build.Label("CurrentXPLabel", overlay.xpLabels.transform).gameObject;
            overlay.thresholdXPLabel = Build.Label("ThresholdXPLabel", overlay.xpLabels.transform).gameObject;
            overlay.progressbar = Build.UI("ProgressBar", overlay.transform);
            overlay.staticProgressBar = Build.UI<Image>("StaticProgressBar", overlay.progressbar.transform).gameObject;
            overlay.dynamicProgressBar = Build.UI<Image>("DynamicProgressBar", overlay.progressbar.transform).gameObject;
            overlay.previousBall = Build.UI<Image>("PreviousBall", overlay.transform).gameObject;
            overlay.nextBall = Build.UI<Image>("NextBall", overlay.transform).gameObject;

            overlay.newBallUnlockedLabel = Localized("NewBallUnlockedLabel", overlay.transform, "ntf.new.ball.unlocked");
            // The DoubleXPButton goes on the Button's own object; squareImage is the Image that
            // Build.Button added there.
            var doubleXP = Build.Button("DoubleXPButton", overlay.transform, overlay.OnClickDoubleXP).gameObject.AddComponent<DoubleXPButton>();
            doubleXP.squareImage = doubleXP.GetComponent<Image>();
            doubleXP.label = Localized("DoubleXPLabel", doubleXP.transform, "buttons.watch.video").GetComponent<TextMeshProUGUI>();
            overlay.doubleXPButton = doubleXP.gameObject;
            var selectBall = Build.Button("SelectBallButton", overlay.transform, overlay.OnClickSelectBall).gameObject.AddComponent<SelectBallButton>();
            // squareIamge is the component's field name as it stands; it holds the button's own
            // Image.
            selectBall.squareIamge = selectBall.GetComponent<Image>();
            selectBall.ballPreviewImage = Build.UI<Image>("BallPreview", selectBall.transform);
            selectBall.selectLabel = Build.Label("SelectBallLabel", selectBall.transform, "Select");
            overlay.selectBallButton = selectBall.gameObject;

            // Shown by the overlay's code and clips as the results come in.
            foreach (var hidden in new[] { overlay.missionResultLabel.gameObject, overlay.newHighscoreLabel, overlay.xpLabels, overlay.progressbar, overlay.previousBall, overlay.nextBall, overlay.newBallUnlockedLabel, overlay.doubleXPButton, overlay.selectBallButton })
                hidden.SetActive(false);

            var scene = World<GameOverSceneController>("GameOverSceneController");
            scene.overlayController = overlay;
            scene.highscoreLabel = Build.Label("HighscoreLabel", canvas.transform);
            // The button is named "ReplayButton", the name Host.Click looks for.
            scene.replayReplayKitButton = Build.Button("ReplayButton", canvas.transform, scene.OnReplayButtonDidClick);
            Localized("ReplayLabel", scene.replayReplayKitButton.transform, "common.replay");
            var noAds = Build.Button("NoAdsButton", canvas.transform, scene.OnNoAdsButtonDidClick).gameObject.AddComponent<NoAdsButton>();
            noAds.label = Build.Label("NoAdsPriceLabel", noAds.transform);
            // The cast cannot yield null, because Build.Button creates the object through Build.UI
            // with a RectTransform.
            noAds.buttonTransform = noAds.transform as RectTransform;
            scene.noAdsButton = noAds;

            // The clip that offers a skin unlocked by XP shows its label and select button.
            var overlayAnimator = overlay.GetComponent<Animator>();
            // At 0 s into ShowNewBallUnlocked the clip activates the label and the select button
            // that were deactivated above.
            overlayAnimator.AddActivation("ShowNewBallUnlocked", 0f, overlay.newBallUnlockedLabel);
            overlayAnimator.AddActivation("ShowNewBallUnlocked", 0f, overlay.selectBallButton);
        }

        static GameObject Localized(string name, Transform parent, string key)
        {
            // Returns the label's GameObject, not the label, so callers that need the text
            // component fetch it themselves, as the double-XP button does.
            var label = Build.Label(name, parent);
            label.gameObject.AddComponent<LocalizedTextMesh>().localizedKey = key;
            return label.gameObject;
        }
    }
}
