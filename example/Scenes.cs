/*
 * Creates every object of the three scenes by hand when the engine asks for them. A few small
 * helpers make UI rectangles, labels, pictures, buttons and bars. Register maps each scene name to
 * its builder. Inside a builder, each component's public fields are filled right after it is
 * added, and shared state (Stats and the other Game components) exists before anything that holds
 * it. Prefabs are built under an inactive root before the objects that clone them, and SaveLoad
 * comes last. Buttons are wired with lambdas that read their targets only when clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

/// <summary>
/// Builds the scenes in code, standing in for the engine's scene files: the objects, their
/// components and every public field the scripts read. Art is a blank placeholder. UI objects
/// are placed in screen pixels (1280x720, origin bottom left). Components are added in the order
/// their Awakes must run.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Pairs each scene name with the method that builds it; the builders are passed here, not
	/// called.
	/// </summary>
	public static void Register() {
		Engine.RegisterScene("Splash", BuildSplash);
		Engine.RegisterScene("Arena", BuildArena);
		Engine.RegisterScene("Loader", BuildLoader);
	}

	static void BuildSplash() {
		GameObject brandGO = new GameObject("BrandManager");
		BrandManager brandManager = brandGO.AddComponent<BrandManager>();
		brandManager.validDomains = new List<string> { "kongregate.com", "nplay.com" };

		GameObject wsGO = new GameObject("KongregateWS");
		KongregateWS kongregateWS = wsGO.AddComponent<KongregateWS>();
		// ProfileManager sits on the same object as KongregateWS and is handed that instance
		// directly.
		wsGO.AddComponent<ProfileManager>().kongregateWS = kongregateWS;

		// A null parent makes the canvas a root; centred at 640, 360 with size 1280x720, it covers
		// the whole screen.
		Transform canvas = UI("SplashCanvas", null, 640, 360, 1280, 720).transform;

		GameObject profileGO = UI("Profile", canvas, 1180, 660, 180, 60);
		profileGO.AddComponent<Animator>();
		UIProfile uiProfile = profileGO.AddComponent<UIProfile>();
		uiProfile.textProfileName = Label("ProfileName", profileGO.transform, 1200, 660, 120, 30, "");
		// The default avatar Image and the Avatar RawImage share one spot. The RawImage starts
		// disabled, so only the default picture is there until something enables it.
		uiProfile.imageDefaultAvatar = Picture("DefaultAvatar", profileGO.transform, 1120, 660, 50, 50);
		GameObject avatarGO = UI("Avatar", profileGO.transform, 1120, 660, 50, 50);
		uiProfile.imageAvatar = avatarGO.AddComponent<RawImage>();
		uiProfile.imageAvatar.enabled = false;

		GameObject splashGO = UI("Splash", canvas, 640, 360, 1280, 720);
		Splash splash = splashGO.AddComponent<Splash>();
		splash.splashAnimator = splashGO.AddComponent<Animator>();
		splash.uiProfile = uiProfile;
		Label("Title", splashGO.transform, 640, 450, 600, 80, "Arena Clicker");
		splash.progressBar = Bar("ProgressBar", splashGO.transform, 640, 200, 400, 30, 0);
		// The progress bar and the play button share the centre at 640, 200. The button's object
		// starts inactive, so only the bar is there at first.
		splash.playButton = MakeButton("PlayButton", splashGO.transform, 640, 200, 200, 50, "PLAY");
		splash.playButton.gameObject.SetActive(false);
	}

	static void BuildLoader() {
		new GameObject("SplashLoader").AddComponent<SplashLoader>();
	}

	static void BuildArena() {
		// Camera: the arena's blocks stand at x, z in -3..3 and y 0..7 around the origin.
		GameObject camGO = new GameObject("Main Camera");
		// The MainCamera tag is what lets Camera.main, used by the show command, find this camera.
		camGO.tag = "MainCamera";
		// The camera looks along +z at height 3.5, the middle of the 0..7 block height. With a 60
		// degree vertical field of view, at z = 0, fourteen units ahead, the view is about 2 × 14
		// × tan 30° ≈ 16 units high, so the whole stack fits.
		camGO.transform.position = new Vector3(0, 3.5f, -14);
		camGO.transform.LookAt(new Vector3(0, 3.5f, 0));
		camGO.AddComponent<Camera>().fieldOfView = 60;
		camGO.AddComponent<MainCamera>();

		Transform canvas = UI("Canvas", null, 640, 360, 1280, 720).transform;
		// Centred at 160 with width 320, the left panels cover x 0..320 of the screen.
		Transform leftPanels = UI("LeftPanels", canvas, 160, 360, 320, 720).transform;
		Animator leftPanelsAnimator = leftPanels.gameObject.AddComponent<Animator>();
		// The arena HUD shakes on critical hits; it rests at local (0, 0, 0).
		Transform hud = UI("HUD", canvas, 640, 360, 1280, 720).transform;

		// Game state first: each later Awake reads these.
		GameObject gameGO = new GameObject("Game");
		// Every component below that takes Stats gets this one instance, assigned right after the
		// component is added.
		Stats stats = gameGO.AddComponent<Stats>();
		GoldBank goldBank = gameGO.AddComponent<GoldBank>();
		goldBank.stats = stats;
		ActiveAbilities activeAbilities = gameGO.AddComponent<ActiveAbilities>();
		activeAbilities.stats = stats;
		gameGO.AddComponent<Achievements>().stats = stats;

		Button buyMultiple = MakeButton("BuyMultiple", leftPanels, 160, 250, 120, 30, "x1");
		// CaptionOf reads child 0, which MakeButton makes the caption label, so
		// UIButtonBuyMultiple holds the button's own caption Text.
		buyMultiple.gameObject.AddComponent<UIButtonBuyMultiple>().textCaption = CaptionOf(buyMultiple);

		HeroWeapons heroWeapons = gameGO.AddComponent<HeroWeapons>();
		// One colour per weapon, indexed like the weapon type cast from i, so weapons[i] describes
		// WeaponType i. Its description is that enum value's name.
		Color[] weaponColors = { new Color(0, 0.8f, 1), new Color(1, 0.5f, 0), new Color(0.3f, 1, 0.3f), new Color(1, 0.2f, 0.2f), new Color(0.8f, 0.3f, 1) };
		heroWeapons.weapons = new HeroWeapons.Weapon[weaponColors.Length];
		for (int i = 0; i < weaponColors.Length; i++) {
			heroWeapons.weapons[i] = new HeroWeapons.Weapon {
				weaponType = (HeroWeapons.WeaponType)i, color = weaponColors[i],
				sprite = new Sprite(), weaponSprite = new Sprite(), description = ((HeroWeapons.WeaponType)i).ToString(),
			};
		}

		Heroes heroes = gameGO.AddComponent<Heroes>();
		heroes.heroWeapons = heroWeapons;
		heroes.stats = stats;
		heroes.spriteFireRate = new Sprite(); heroes.spritePlasma = new Sprite(); heroes.spriteFirePower = new Sprite();
		heroes.spriteFlak = new Sprite(); heroes.spriteSpread = new Sprite(); heroes.spriteUnitedFront = new Sprite();
		heroes.spriteBooster = new Sprite(); heroes.spritePromote = new Sprite(); heroes.spriteRocket = new Sprite();
		heroes.spriteParticle = new Sprite(); heroes.spriteGolden = new Sprite(); heroes.spriteCriticalChance = new Sprite();
		heroes.spriteCriticalDamage = new Sprite();

		Skills skills = gameGO.AddComponent<Skills>();
		skills.spriteFirePower = new Sprite();

		NewGamePlus newGamePlus = gameGO.AddComponent<NewGamePlus>();
		newGamePlus.stats = stats;

		new GameObject("OneShotAudio").AddComponent<OneShotAudio>().sfxGroup = new AudioMixerGroup();

		GameObject psGO = new GameObject("VirtualPS");
		VirtualPS virtualPS = psGO.AddComponent<VirtualPS>();
		virtualPS.smallExplosionT = Child("SmallExplosion", psGO.transform).transform;
		virtualPS.smallExplosionT.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		// SmallExplosion gets two child emitters with a maximum emission of 20 each, while Sparks
		// carries a single emitter of its own, capped at 10.
		for (int i = 0; i < 2; i++)
			Child("Emitter" + i, virtualPS.smallExplosionT).AddComponent<ParticleEmitter>().maxEmission = 20;
		virtualPS.sparksT = Child("Sparks", psGO.transform).transform;
		virtualPS.sparksT.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		virtualPS.sparksPE = virtualPS.sparksT.gameObject.AddComponent<ParticleEmitter>();
		virtualPS.sparksPE.maxEmission = 10;
		virtualPS.levelUpPS = Child("LevelUp", psGO.transform).AddComponent<ParticleSystem>();
		virtualPS.levelUpPS.emissionRate = 30;
		virtualPS.upgradePS = Child("Upgrade", psGO.transform).AddComponent<ParticleSystem>();
		virtualPS.upgradePS.emissionRate = 30;
		virtualPS.promoteGO = Child("Promote", psGO.transform);
		virtualPS.promoteGO.SetActive(false);

		GameObject fireworksGO = new GameObject("AwardFireworks");
		AwardFireworks fireworks = fireworksGO.AddComponent<AwardFireworks>();
		fireworks.fireworksBronze = Child("Bronze", fireworksGO.transform).AddComponent<ParticleSystem>();
		fireworks.fireworksSilver = Child("Silver", fireworksGO.transform).AddComponent<ParticleSystem>();
		fireworks.fireworksGold = Child("Gold", fireworksGO.transform).AddComponent<ParticleSystem>();
		fireworks.fireworksDiamond = Child("Diamond", fireworksGO.transform).AddComponent<ParticleSystem>();
		fireworks.audioBronze = fireworks.fireworksBronze.gameObject.AddComponent<AudioSource>();
		fireworks.audioBronze.clip = new AudioClip();
		fireworks.audioGold = fireworks.fireworksGold.gameObject.AddComponent<AudioSource>();
		fireworks.audioGold.clip = new AudioClip();

		new GameObject("VoxelLibrary").AddComponent<VoxelLibrary>();

		UIAlerts uiAlerts = BuildAlerts(hud);

		// Prefabs live under an inactive root, so they get no messages; their clones are active roots.
		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		// Gold and TimeCube are built before the block, because the block prefab holds references
		// to both; the tracer goes to the pistol further down.
		GameObject goldPrefab = BuildPickupPrefab("Gold", prefabs);
		goldPrefab.AddComponent<Gold>().audioGoldPickup = new AudioClip();
		GameObject timeCubePrefab = BuildPickupPrefab("TimeCube", prefabs);
		timeCubePrefab.AddComponent<TimeCube>().audioPickup = new AudioClip();
		GameObject blockPrefab = BuildBlockPrefab(prefabs, goldPrefab, timeCubePrefab);
		Tracer tracerPrefab = BuildTracerPrefab(prefabs);

		GameObject arenaGO = new GameObject("Arena");
		Arena arena = arenaGO.AddComponent<Arena>();
		arena.boxEnemyPrefab = blockPrefab;
		arena.stats = stats;
		arena.uiAlerts = uiAlerts;

		// One material is shared by the background, which receives it as pistolMaterial, and the
		// pistol's gun model, so both refer to the same instance.
		Material pistolMaterial = new Material(Shader.Find("Standard"));
		GameObject backgroundGO = new GameObject("ArenaBackground");
		backgroundGO.AddComponent<Animator>();
		ArenaBackground background = backgroundGO.AddComponent<ArenaBackground>();
		background.arenaInfos = new[] {
			new ArenaBackground.ArenaInfo { triggerName = "Arena1", name = "Training Grounds", cubemap = new Cubemap(), thumbnail = new Sprite() },
			new ArenaBackground.ArenaInfo { triggerName = "Arena2", name = "Desert Outpost", cubemap = new Cubemap(), thumbnail = new Sprite() },
			new ArenaBackground.ArenaInfo { triggerName = "Arena3", name = "Frozen Peaks", cubemap = new Cubemap(), thumbnail = new Sprite() },
		};
		background.pistolMaterial = pistolMaterial;
		background.textArenaName = Label("ArenaName", hud, 800, 700, 400, 30, "");
		// The overlay covers the whole canvas but starts fully transparent and disabled.
		background.blackOverlay = Picture("BlackOverlay", canvas, 640, 360, 1280, 720);
		background.blackOverlay.color = new Color(0, 0, 0, 0);
		background.blackOverlay.enabled = false;
		background.blackOverlay.gameObject.AddComponent<GraphicIgnoreRaycast>();
		background.shakeTransform = hud;

		GameObject displayGO = UI("ArenaDisplay", hud, 1150, 690, 200, 60);
		ArenaDisplay display = displayGO.AddComponent<ArenaDisplay>();
		// Remaining and Boss occupy the same rectangle, each with a label at x 1110 and a value at
		// x 1210.
		display.remainingGO = UI("Remaining", displayGO.transform, 1150, 690, 200, 60);
		Label("RemainingLabel", display.remainingGO.transform, 1110, 690, 120, 30, "Groups left");
		display.textRemainingValue = Label("RemainingValue", display.remainingGO.transform, 1210, 690, 60, 30, "");
		display.bossGO = UI("Boss", displayGO.transform, 1150, 690, 200, 60);
		Label("BossLabel", display.bossGO.transform, 1110, 690, 120, 30, "Boss time");
		display.TextBossValue = Label("BossValue", display.bossGO.transform, 1210, 690, 60, 30, "");

		GameObject waveGO = UI("WaveHP", hud, 800, 660, 400, 60);
		UIWaveHP waveHP = waveGO.AddComponent<UIWaveHP>();
		// The arena name label made for the background is handed to UIWaveHP too, so two
		// components hold the same Text.
		waveHP.textArenaName = background.textArenaName;
		waveHP.textWaveHP = Label("WaveHPText", waveGO.transform, 800, 675, 300, 24, "");
		// Both bars start at size 1, full.
		waveHP.scrollbarHP = Bar("WaveHPBar", waveGO.transform, 800, 655, 400, 12, 1);
		waveHP.textBossTime = Label("BossTimeText", waveGO.transform, 800, 635, 300, 24, "");
		waveHP.scrollbarBossTime = Bar("BossTimeBar", waveGO.transform, 800, 615, 400, 12, 1);

		// The pistol stands at the lower right, in front of the camera.
		GameObject pistolGO = new GameObject("ClickerPistol");
		// The pistol sits four units ahead of the camera at z -14, two units right of it and 1.5
		// below its eye height.
		pistolGO.transform.position = new Vector3(2, 2, -10);
		pistolGO.AddComponent<AudioSource>().clip = new AudioClip();
		ClickerPistol pistol = pistolGO.AddComponent<ClickerPistol>();
		pistol.stats = stats;
		pistol.tracerPrafab = tracerPrefab;
		pistol.pistolAnimator = pistolGO.AddComponent<Animator>();
		pistol.gunPivot = Child("GunPivot", pistolGO.transform).transform;
		GameObject gunModel = Child("GunModel", pistol.gunPivot);
		// The gun model is the shared box scaled to 0.2 x 0.3 x 1, a long block along the pivot's
		// z. The firespot sits at 0.6 on that axis, just past the box's front face at 0.5.
		gunModel.AddComponent<MeshFilter>().sharedMesh = BoxMesh();
		gunModel.AddComponent<MeshRenderer>().sharedMaterial = pistolMaterial;
		gunModel.transform.localScale = new Vector3(0.2f, 0.3f, 1);
		// The colour tween runs from red to white over 0.3 seconds.
		pistol.pistolCriticalTween = gunModel.AddComponent<TweenColor>();
		pistol.pistolCriticalTween.startColor = Color.red;
		pistol.pistolCriticalTween.endColor = Color.white;
		pistol.pistolCriticalTween.duration = 0.3f;
		pistol.firespot = Child("Firespot", pistol.gunPivot).transform;
		pistol.firespot.localPosition = new Vector3(0, 0, 0.6f);
		// Aiming and shooting happen right of the left panels.
		pistol.validShootArea = UI("ShootArea", canvas, 800, 360, 960, 720).GetComponent<RectTransform>();

		// The gold widget is a coin in the scene at the upper left; its total is a UI text.
		GameObject widgetGO = new GameObject("WidgetGold");
		// The coin widget stands at (-11, 10, 0) in world space, while its total is a label in the
		// left panels at 160, 690.
		widgetGO.transform.position = new Vector3(-11, 10, 0);
		WidgetGold widget = widgetGO.AddComponent<WidgetGold>();
		widget.textTotalGold = Label("TotalGold", leftPanels, 160, 690, 200, 30, "0");
		GameObject coin = Child("Coin", widgetGO.transform);
		coin.AddComponent<MeshFilter>().sharedMesh = BoxMesh();
		coin.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		TweenRotation coinTween = coin.AddComponent<TweenRotation>();
		coinTween.duration = 0.5f;
		widget.tweenRotations = new[] { coinTween };
		widget.tweenScale = widgetGO.AddComponent<TweenScale>();
		// The scale tween runs from 1.3 back down to 1 over 0.3 seconds.
		widget.tweenScale.start = Vector3.one * 1.3f;
		widget.tweenScale.end = Vector3.one;
		widget.tweenScale.duration = 0.3f;
		widget.timeCubeCollectionPoint = Child("TimeCubeCollectionPoint", widgetGO.transform).transform;
		// The collection point sits two units below the widget, at (-11, 8, 0) in world space
		// while the widget is unrotated and unscaled.
		widget.timeCubeCollectionPoint.localPosition = new Vector3(0, -2, 0);

		// The rainbow ball waits above the view; its Animator's clips fly it in front of the blocks and back.
		GameObject ballRoot = new GameObject("RainbowBallRoot");
		// At y 20 the root starts above the view. clipEndPositions maps clip names to end
		// positions: Active at (0, 3.5, -8), on the camera's axis in front of the blocks, and
		// Disabled at this starting position.
		ballRoot.transform.position = new Vector3(0, 20, 0);
		Animator ballAnimator = ballRoot.AddComponent<Animator>();
		ballAnimator.clipEndPositions["Active"] = new Vector3(0, 3.5f, -8);
		ballAnimator.clipEndPositions["Disabled"] = ballRoot.transform.position;
		RainbowBall rainbowBall = ballRoot.AddComponent<RainbowBall>();
		rainbowBall.goldPrefab = goldPrefab;
		rainbowBall.stats = stats;
		GameObject ball = Child("RainbowBall", ballRoot.transform);
		// The collider is on the child ball, not on the root that carries RainbowBall.
		ball.AddComponent<BoxCollider>();
		ball.AddComponent<MeshFilter>().sharedMesh = BoxMesh();
		ball.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Rainbow"));
		rainbowBall.ballT = ball.transform;
		rainbowBall.ps = ball.AddComponent<ParticleSystem>();

		BuildSkillList(leftPanels, skills);

		// The stats panel is its own canvas, hidden until its button is pressed.
		GameObject statsGO = UI("StatsPanel", canvas, 1100, 360, 340, 400);
		// A separate, disabled Canvas on the panel hides it. The Stats button's listener flips
		// enabled on each press, and Commands.Show skips texts under a disabled canvas.
		Canvas statsCanvas = statsGO.AddComponent<Canvas>();
		statsCanvas.enabled = false;
		MakeButton("StatsButton", leftPanels, 160, 285, 120, 26, "Stats").onClick.AddListener(() => statsCanvas.enabled = !statsCanvas.enabled);
		UIStats uiStats = statsGO.AddComponent<UIStats>();
		uiStats.stats = stats;
		uiStats.textStatsList = Label("StatsList", statsGO.transform, 1100, 360, 340, 400, "");

		GameObject cubesGO = UI("TimeCubes", leftPanels, 160, 537, 300, 20);
		UITimeCubes uiTimeCubes = cubesGO.AddComponent<UITimeCubes>();
		uiTimeCubes.newGamePlus = newGamePlus;
		uiTimeCubes.textTimeCubeCount = Label("TimeCubeCount", cubesGO.transform, 160, 537, 300, 20, "");
		uiTimeCubes.textHint = Label("TimeCubeHint", cubesGO.transform, 480, 537, 300, 40, "");

		GameObject volumeGO = UI("VolumeSlider", leftPanels, 160, 15, 200, 20);
		volumeGO.AddComponent<Slider>();
		UIVolumeSlider volume = volumeGO.AddComponent<UIVolumeSlider>();
		volume.audioMixer = new AudioMixer();
		volume.volumeName = "MasterVolume";

		// A 20-pixel square at the lower right corner of the screen.
		GameObject colorRoot = UI("PlayerColorRoot", canvas, 1260, 20, 20, 20);
		colorRoot.AddComponent<PlayerColorRoot>();
		// Authored pale red: PlayerColor keeps its saturation and brightness and takes the root's hue.
		Image playerColor = Picture("PlayerColor", colorRoot.transform, 1260, 20, 20, 20);
		// In HSV this pale red is hue 0, saturation 0.5 and value 1.
		playerColor.color = new Color(1, 0.5f, 0.5f);
		playerColor.gameObject.AddComponent<PlayerColor>();

		// Each layout test gets a 120x30 box holding three 30-pixel pictures at x-40, x and x+40,
		// in rows at y 40, 80 and 120.
		LayoutWithChildren<GridLayoutGroupReversed>("GridReversed", canvas, 1000, 40);
		LayoutWithChildren<HorizontalLayoutGroupReversed>("HorizontalReversed", canvas, 1000, 80);
		LayoutWithChildren<VerticalLayoutGroupReversed>("VerticalReversed", canvas, 1000, 120);

		// Buttons wired as the inspector would. Heroes are read when clicked, because the list
		// must not be built before the Awakes run.
		for (int i = 0; i < 5; i++) {
			// Each lambda captures its own copy. Capturing i itself would leave every button
			// reading the final value 5, past the last hero.
			int index = i;
			// Hero buttons step down 45 pixels at a time: y 500, 455, 410, 365 and 320.
			MakeButton("BuyHero" + i, leftPanels, 160, 500 - 45 * i, 280, 40, "Hero " + (i + 1))
				.onClick.AddListener(() => heroes.heroes[index].BuyUpgrade());
		}
		int slot = 0;
		foreach (ActiveAbilities.AbilityType type in Enum.GetValues(typeof(ActiveAbilities.AbilityType))) {
			ActiveAbilities.AbilityType t = type;
			// Ability buttons form two columns: even slots at x 85 and odd slots at x 235. Each
			// pair sits 30 pixels below the last, so slots 0 and 1 are at y 210 and slots 2 and 3
			// at y 180.
			MakeButton("Ability" + t, leftPanels, slot % 2 == 0 ? 85 : 235, 210 - 30 * (slot / 2), 145, 26, t.ToString())
				.onClick.AddListener(() => ActiveAbilities.GetAbility(t).Activate());
			slot++;
		}
		// DoTimeWarp is added as a method group bound to this newGamePlus instance.
		MakeButton("TimeWarp", leftPanels, 160, 45, 200, 30, "Time Warp").onClick.AddListener(newGamePlus.DoTimeWarp);

		// Last: its Awake loads the save into everything above.
		SaveLoad saveLoad = new GameObject("SaveLoad").AddComponent<SaveLoad>();
		saveLoad.arena = arena;
		saveLoad.heroes = heroes;
		saveLoad.goldBank = goldBank;
		saveLoad.skills = skills;
		saveLoad.activeAbilities = activeAbilities;
		saveLoad.stats = stats;
		saveLoad.newGamePlus = newGamePlus;
		saveLoad.leftPanelsAnimator = leftPanelsAnimator;
		// SaveLoad and NewGamePlus refer to each other; this back reference is set once SaveLoad
		// exists.
		newGamePlus.saveLoad = saveLoad;
	}

	static UIAlerts BuildAlerts(Transform parent) {
		// Alerts holds one Alert child with a title and a message. The child is made inactive
		// after its labels exist, while UIAlerts stays active on the parent.
		GameObject alertsGO = UI("Alerts", parent, 800, 500, 400, 100);
		UIAlerts alerts = alertsGO.AddComponent<UIAlerts>();
		GameObject alertGO = UI("Alert", alertsGO.transform, 800, 500, 400, 100);
		alerts.alert = alertGO;
		alerts.textTitle = Label("AlertTitle", alertGO.transform, 800, 520, 400, 30, "");
		alerts.textMessage = Label("AlertMessage", alertGO.transform, 800, 485, 400, 30, "");
		alertGO.SetActive(false);
		return alerts;
	}

	/// <summary>
	/// The skill list: UISkillList is added before the row template, so its Start clones and hides
	/// the template before the template's own row would start.
	/// </summary>
	static void BuildSkillList(Transform parent, Skills skills) {
		GameObject listGO = UI("SkillList", parent, 160, 600, 300, 120);
		UISkillList list = listGO.AddComponent<UISkillList>();
		list.playerUpgrades = skills;
		list.textTotalPlayerDPS = Label("TotalClickDamage", listGO.transform, 160, 655, 300, 24, "");

		// The row is built in full, with hints and the icon template, and serves as UISkillList's
		// skillTemplate.
		GameObject row = UI("SkillRow", listGO.transform, 160, 600, 300, 56);
		list.skillTemplate = row;
		row.AddComponent<AudioSource>();
		UISkill uiSkill = row.AddComponent<UISkill>();
		uiSkill.audioBuyLevel = new AudioClip();
		uiSkill.audioBuyUpgrade = new AudioClip();
		uiSkill.textName = Label("SkillName", row.transform, 70, 615, 120, 20, "");
		uiSkill.textDPS = Label("SkillDPS", row.transform, 70, 597, 120, 16, "");
		uiSkill.textLevel = Label("SkillLevel", row.transform, 70, 581, 120, 16, "");
		// The buy and upgrade buttons share one rectangle at 250, 600, each with a value label 15
		// pixels below its centre.
		uiSkill.buyButton = MakeButton("BuySkill", row.transform, 250, 600, 100, 50, "");
		// CaptionOf still finds the caption at child 0, because BuyValue is added under the button
		// after it.
		uiSkill.textBuyCaption = CaptionOf(uiSkill.buyButton);
		uiSkill.textBuyValue = Label("BuyValue", uiSkill.buyButton.transform, 250, 585, 100, 20, "");
		uiSkill.upgradeButton = MakeButton("UpgradeSkill", row.transform, 250, 600, 100, 50, "UPGRADE");
		uiSkill.textUpgradeValue = Label("UpgradeValue", uiSkill.upgradeButton.transform, 250, 585, 100, 20, "");

		// Both hint variants fill the same rectangle under one hints object, which starts
		// inactive.
		uiSkill.hintsGO = UI("SkillHints", row.transform, 480, 600, 160, 60);
		uiSkill.hintNextLevelGO = UI("HintNextLevel", uiSkill.hintsGO.transform, 480, 600, 160, 60);
		uiSkill.textHintNextDPS = Label("HintNextDPS", uiSkill.hintNextLevelGO.transform, 480, 600, 160, 60, "");
		uiSkill.hintFirstLevelGO = UI("HintFirstLevel", uiSkill.hintsGO.transform, 480, 600, 160, 60);
		uiSkill.textHintDPSOnly = Label("HintDPSOnly", uiSkill.hintFirstLevelGO.transform, 480, 600, 160, 60, "");
		uiSkill.hintsGO.SetActive(false);

		GameObject iconsGO = UI("UpgradeIcons", row.transform, 160, 565, 300, 24);
		iconsGO.AddComponent<HorizontalLayoutGroup>();
		UIUpgradeIconList iconList = iconsGO.AddComponent<UIUpgradeIconList>();
		uiSkill.upgradeIconList = iconList;
		// The single icon is UIUpgradeIconList's template. Its hint starts inactive, while the
		// level-required label sits outside the hint and stays active.
		GameObject icon = UI("UpgradeIcon", iconsGO.transform, 20, 565, 24, 24);
		icon.AddComponent<Animator>();
		UIUpgradeIcon uiIcon = icon.AddComponent<UIUpgradeIcon>();
		uiIcon.imageSymbol = icon.AddComponent<Image>();
		uiIcon.hintGO = UI("IconHint", icon.transform, 200, 540, 200, 80);
		uiIcon.textUpgradeName = Label("UpgradeName", uiIcon.hintGO.transform, 200, 560, 200, 20, "");
		uiIcon.textUpgradeCost = Label("UpgradeCost", uiIcon.hintGO.transform, 200, 540, 200, 20, "");
		uiIcon.textUpgradeDescription = Label("UpgradeDescription", uiIcon.hintGO.transform, 200, 520, 200, 20, "");
		uiIcon.textLevelRequired = Label("LevelRequired", icon.transform, 20, 550, 60, 14, "");
		uiIcon.hintGO.SetActive(false);
		iconList.upgradeIconTemplate = icon;
	}

	/// <summary>
	/// A small cube named and tagged as the pistol's pickup check expects, with the tween it flies on.
	/// </summary>
	static GameObject BuildPickupPrefab(string name, Transform prefabs) {
		GameObject pickup = Child(name, prefabs);
		// The tag is the name itself, "Gold" or "TimeCube", and the shader is looked up by the
		// same name. At scale 0.2 the cube is 0.2 units wide.
		pickup.tag = name;
		pickup.transform.localScale = Vector3.one * 0.2f;
		pickup.AddComponent<MeshFilter>().sharedMesh = BoxMesh();
		pickup.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find(name));
		pickup.AddComponent<TweenPosition>();
		return pickup;
	}

	static GameObject BuildBlockPrefab(Transform prefabs, GameObject goldPrefab, GameObject timeCubePrefab) {
		GameObject block = Child("Block", prefabs);
		block.AddComponent<MeshFilter>().sharedMesh = BoxMesh();
		block.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Block"));
		block.AddComponent<BoxCollider>();
		block.AddComponent<TweenColor>();
		GeometryHealth health = block.AddComponent<GeometryHealth>();
		health.bodyColor = Color.white;
		health.healthIndicatorColor = Color.red;
		BoxEnemy enemy = block.AddComponent<BoxEnemy>();
		// One colour per enemy type: red, white, gold, rainbow, time cube.
		enemy.enemyColors = new[] { new Color(0.9f, 0.1f, 0.1f), new Color(0.95f, 0.95f, 0.95f), new Color(1, 0.8f, 0.1f), new Color(1, 0.4f, 1), new Color(0.2f, 0.6f, 1) };
		enemy.goldPrefab = goldPrefab;
		enemy.timeCubePrefab = timeCubePrefab;
		enemy.rainbowShader = Shader.Find("Rainbow");
		enemy.timeCubeShader = Shader.Find("TimeCube");
		return block;
	}

	static Tracer BuildTracerPrefab(Transform prefabs) {
		GameObject tracerGO = Child("Tracer", prefabs);
		tracerGO.AddComponent<MeshFilter>().sharedMesh = BoxMesh();
		tracerGO.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Tracer"));
		return tracerGO.AddComponent<Tracer>();
	}

	/// <summary>
	/// T may be any LayoutGroup, so the three reversed variants share this helper.
	/// </summary>
	static void LayoutWithChildren<T>(string name, Transform parent, float x, float y) where T : LayoutGroup {
		GameObject go = UI(name, parent, x, y, 120, 30);
		go.AddComponent<T>();
		for (int i = 0; i < 3; i++)
			Picture(name + "Item" + i, go.transform, x - 40 + 40 * i, y, 30, 30);
	}

	/// <summary>
	/// A cube of 24 vertices, four per face; GeometryHealth lifts vertices 4-7 and 12-15.
	/// </summary>
	static Mesh BoxMesh() {
		// Corners 0-3 form the bottom square and 4-7 the top, both running (-,-), (+,-), (+,+),
		// (-,+) in x and z.
		Vector3[] corners = {
			new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f, 0.5f), new Vector3(-0.5f, -0.5f, 0.5f),
			new Vector3(-0.5f, 0.5f, -0.5f), new Vector3(0.5f, 0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f), new Vector3(-0.5f, 0.5f, 0.5f),
		};
		// Six faces of four corner indices: bottom, top, then the sides at z -0.5, x +0.5, z +0.5
		// and x -0.5. So vertices 4-7 are the top face and 12-15 the +x side.
		int[] faces = { 0, 1, 2, 3, 4, 5, 6, 7, 0, 1, 5, 4, 1, 2, 6, 5, 2, 3, 7, 6, 3, 0, 4, 7 };
		Vector3[] vertices = new Vector3[faces.Length];
		// Each face gets its own copies, so no vertex is shared between faces. Vertex 12, for
		// example, is corners[1], (0.5, -0.5, -0.5).
		for (int i = 0; i < faces.Length; i++)
			vertices[i] = corners[faces[i]];
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		return mesh;
	}

	static GameObject Child(string name, Transform parent) {
		GameObject go = new GameObject(name);
		// Passing false keeps the new object's local transform, so the child starts at its
		// parent's origin.
		go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// A UI object: a RectTransform of the given size, centred on (x, y) in screen pixels.
	/// </summary>
	static GameObject UI(string name, Transform parent, float x, float y, float width, float height) {
		GameObject go = new GameObject(name);
		RectTransform rt = go.AddComponent<RectTransform>();
		if (parent != null)
			rt.SetParent(parent, false);
		rt.sizeDelta = new Vector2(width, height);
		// The position is set in world space after parenting, so every UI object lands at absolute
		// screen pixels whatever its parent. A child given its parent's x and y sits exactly on
		// it.
		rt.position = new Vector3(x, y, 0);
		return go;
	}

	static Text Label(string name, Transform parent, float x, float y, float width, float height, string text) {
		Text label = UI(name, parent, x, y, width, height).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(string name, Transform parent, float x, float y, float width, float height) {
		Image image = UI(name, parent, x, y, width, height).AddComponent<Image>();
		image.sprite = new Sprite();
		return image;
	}

	static Button MakeButton(string name, Transform parent, float x, float y, float width, float height, string caption) {
		GameObject go = UI(name, parent, x, y, width, height);
		// The caption label made below becomes the button's first child, which CaptionOf depends
		// on.
		go.AddComponent<Image>().sprite = new Sprite();
		Button button = go.AddComponent<Button>();
		Label(name + "Caption", go.transform, x, y, width, height, caption);
		return button;
	}

	static Text CaptionOf(Button button) {
		// Assumes the caption is child 0. A MakeButton button has it there as long as no child is
		// inserted before it.
		return button.transform.GetChild(0).GetComponent<Text>();
	}

	static Scrollbar Bar(string name, Transform parent, float x, float y, float width, float height, float size) {
		Scrollbar bar = UI(name, parent, x, y, width, height).AddComponent<Scrollbar>();
		// size is the handle's fraction of the bar, 0 for the splash progress bar and 1 for the
		// full HP and boss bars.
		bar.size = size;
		return bar;
	}
}
