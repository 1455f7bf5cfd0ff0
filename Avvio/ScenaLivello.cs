/*
 * Builds a story level's scene in code and hands back its ControllerLivello. Costruisci creates
 * the roots in a fixed sequence: managers, camera rig, launcher controller, player, level
 * controller, level watch, then a canvas with countdown, HUD, post-story menu, tutorial and touch
 * input, plus the boss through ScenaBoss when the level asks for one. The private builders each
 * return a wired object or prefab that Costruisci stores on a component field, so nothing is woken
 * while references are still empty. Once all wiring is done, the roots are woken one by one, and
 * the few pieces that must start hidden are switched off again. PrefabManoBase is internal because
 * ScenaBoss also calls it for each boss hand.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using static Avvio.Scena;

namespace Avvio
{
    /// <summary>
    /// The scene of a story level, built in code as its scene file would build it: the camera rig, the
    /// managers, the level controller wired to the level it plays, the rung and hand prefabs, the player,
    /// the countdown, the HUD and the post-story screen (inactive until the level is won).
    /// Every object is built inactive and wired, then woken in the scene's order.
    /// </summary>
    public static class ScenaLivello
    {
        /// <summary>
        /// The build order matters: ScenaBoss.Costruisci reads controllerLivello.livello and
        /// giocatore, and from the player it reads prefabMano, controllerLanciaRazzi and
        /// controllerCamera. The boss must therefore be built after CostruisciGiocatore and after
        /// these controller fields are set.
        /// </summary>
        public static ControllerLivello Costruisci(Livello livello)
        {
            // The managers the level calls: the first scene of the build does not hold them.
            GameObject managers = Nuovo("Managers", null);
            // The IsCreato checks keep a second VibrationManager or AudioManager from being made
            // when one already exists. PowerupManager has no such check, so each call adds a new
            // one under this Managers object.
            if (!VibrationManager.IsCreato) Nuovo("VibrationManager", managers.transform, typeof(VibrationManager));
            if (!AudioManager.IsCreato) Nuovo("AudioManager", managers.transform, typeof(AudioManager));
            Nuovo("PowerupManager", managers.transform, typeof(PowerupManager));
            // The sky setting's flying object, named by its asset.
            Resources.Registra("OggettiVolanti/Mongolfiera", PrefabOggettoVolante());

            // Camera rig: the controller follows the player, roll and perno carry the death tilt and the shakes.
            GameObject rig = Nuovo("Telecamera", null, typeof(ControllerCamera));
            // The camera hangs from Telecamera through Roll, PernoTelecamera and ShakerCombo. Any
            // movement of either Shaker's transform, or of Roll, carries down to it, and the
            // offsets add up.
            ControllerCamera controllerCamera = rig.GetComponent<ControllerCamera>();
            controllerCamera.roll = Nuovo("Roll", rig.transform).transform;
            controllerCamera.pernoTelecamera = Nuovo("PernoTelecamera", controllerCamera.roll, typeof(Shaker)).transform;
            controllerCamera.shaker = controllerCamera.pernoTelecamera.GetComponent<Shaker>();
            controllerCamera.shakerCombo = Nuovo("ShakerCombo", controllerCamera.pernoTelecamera, typeof(Shaker)).GetComponent<Shaker>();
            controllerCamera.telecamera = Nuovo("Camera", controllerCamera.shakerCombo.transform, typeof(Camera), typeof(EasyMobile.Recorder)).GetComponent<Camera>();
            // The share manager records the match and the hand through the scene's two tagged cameras.
            controllerCamera.telecamera.gameObject.tag = "Camera_Gameplay";
            // CameraMano hangs directly from the rig rather than from the shaker chain, so the
            // gameplay shakes do not move it.
            Nuovo("CameraMano", rig.transform, typeof(Camera)).tag = "Camera_Mano";
            // Only the death pose gets an angle: a 20-degree roll about z. The normal-speed,
            // top-speed and jump poses are left at the identity rotation.
            controllerCamera.rotazioneMorte = Nuovo("RotazioneMorte", rig.transform).transform;
            controllerCamera.rotazioneMorte.localEulerAngles = new Vector3(0f, 0f, 20f);
            controllerCamera.rotazioneVelocitaNormale = Nuovo("RotazioneVelocitaNormale", rig.transform).transform;
            controllerCamera.rotazioneVelocitaMassima = Nuovo("RotazioneVelocitaMassima", rig.transform).transform;
            controllerCamera.rotazioneSalto = Nuovo("RotazioneSalto", rig.transform).transform;
            // Both curves run from 0 to 1 over a unit range with eased ends. They are paired with
            // the 0.5 death and rebirth times below.
            controllerCamera.curvaRotazioneMorte = AnimationCurve.EaseInOut(0, 0, 1, 1);
            controllerCamera.curvaRotazioneRinascita = AnimationCurve.EaseInOut(0, 0, 1, 1);
            controllerCamera.tempoMorte = 0.5f;
            controllerCamera.tempoRinascita = 0.5f;
            controllerCamera.velocitaLerpMovimento = 5f;
            controllerCamera.sogliaDistanzaMinimaLerp = 0.01f;
            controllerCamera.shakeMassimoCombo = 1f;
            // ScenaBoss sizes the boss hands' spacing from this z. With a 60-degree field of view
            // and a 16:9 screen, it gives 60 × tan 30° × 16/9 / 2 ≈ 30.8 units to each side.
            rig.transform.position = new Vector3(0f, 0f, -60f);

            // The launcher point sits above the level: reaching it arms rocket mode.
            ControllerLanciaRazzi controllerLanciaRazzi = Nuovo("ControllerLanciaRazzi", null, typeof(ControllerLanciaRazzi)).GetComponent<ControllerLanciaRazzi>();
            controllerLanciaRazzi.transform.position = new Vector3(0f, 100000f, 0f);

            // CostruisciGiocatore already sets giocatore.controllerCamera. Setting the camera's
            // giocatore here closes the loop, so each object refers to the other before either
            // wakes.
            Giocatore giocatore = CostruisciGiocatore(controllerCamera, controllerLanciaRazzi);
            controllerCamera.giocatore = giocatore;

            GameObject oggettoControllore = Nuovo("ControllerLivello", null, typeof(ControllerLivello));
            ControllerLivello controllerLivello = oggettoControllore.GetComponent<ControllerLivello>();
            controllerLivello.livello = livello;
            controllerLivello.giocatore = giocatore;
            // The rung prefab is stored as its Piolo component, not as its GameObject.
            controllerLivello.prefabPiolo = PrefabPiolo();
            // Rungs go into their own root container, which is woken separately at 341.
            controllerLivello.contenitorePioli = Nuovo("ContenitorePioli", null).transform;
            // The base height is one vertical rung spacing.
            controllerLivello.altezzaVeraBase = Costanti.distanzaPioliY;
            controllerLivello.tempoPrimaDiRinascere = 1.5f;
            controllerLivello.batteria = Nuovo("Batteria", null, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            controllerLivello.batteria.material = Resources.Load<Material>("Batteria");

            // The level's own watch gets only its dial child. It has none of the seconds text,
            // fuse, explosives or launcher that ScenaBoss builds for the watches on the hands.
            OrologioDaPolso orologio = Nuovo("OrologioDaPolso", null, typeof(OrologioDaPolso)).GetComponent<OrologioDaPolso>();
            orologio.orologio = Nuovo("Orologio", orologio.transform);
            controllerLivello.orologio = orologio;

            // Every UI piece below hangs from this canvas, and so does the boss tutorial built by
            // ScenaBoss. Because of that, that tutorial wakes with Sveglia(canvas) and not with
            // ScenaBoss.Sveglia.
            GameObject canvas = Nuovo("CanvasLivello", null, typeof(RectTransform), typeof(Canvas));

            // The countdown shows three, two, one, with 1 between digits. The digits are switched
            // off again at 347, after the canvas wakes, while the overlay stays active.
            TimerCooldown timerCooldown = Nuovo("TimerCooldown", canvas.transform, typeof(RectTransform), typeof(TimerCooldown)).GetComponent<TimerCooldown>();
            timerCooldown.tempoTraSecondi = 1f;
            timerCooldown.overlay = Transizione("Overlay", timerCooldown.transform);
            timerCooldown.scrittaTre = Transizione("Tre", timerCooldown.transform);
            timerCooldown.scrittaDue = Transizione("Due", timerCooldown.transform);
            timerCooldown.scrittaUno = Transizione("Uno", timerCooldown.transform);
            timerCooldown.suonoContoRovescia = Suono("ContoRovescia");
            timerCooldown.suonoStart = Suono("Start");
            controllerLivello.timerCooldown = timerCooldown;

            // These are siblings under the canvas in this order. Because later UI siblings draw
            // over earlier ones, the tutorial is drawn above the HUD and the menu.
            controllerLivello.interfaccia = CostruisciInterfaccia(canvas.transform, controllerLivello);
            controllerLivello.menuPostStory = CostruisciMenuPostStory(canvas.transform);
            controllerLivello.tutorial = CostruisciTutorial(canvas.transform, controllerLivello);

            // The player's input: the gestures made on the screen become the player's commands.
            Touchable input = Nuovo("InputGiocatore", canvas.transform, typeof(RectTransform), typeof(Touchable)).GetComponent<Touchable>();
            // Inizializza runs while the object is still unwoken and before any listener is added.
            // The four listeners bind each gesture straight to the player's handler, so the player
            // must already exist here.
            input.Inizializza();
            input.eventiTocco.onPress.AddListener(giocatore.OnPress);
            input.eventiTocco.onTap.AddListener(giocatore.OnTap);
            input.eventiTocco.onLongPress.AddListener(giocatore.OnLongPress);
            input.eventiTocco.onSwipe.AddListener(giocatore.OnSwipe);

            // A boss level holds the boss, its tutorials and the rocket launchers on the player's watches.
            GameObject scenaBoss = livello.variabili.isBoss ? ScenaBoss.Costruisci(controllerLivello, canvas.transform) : null;

            // The scene's order: managers, camera, player, then the level and its screens.
            Sveglia(managers);
            // Each Sveglia call wakes one root and everything under it. The level controller wakes
            // only after the player, the rung container, the battery and the watch are active, and
            // the boss wakes before the canvas that holds its tutorial panel.
            Sveglia(rig);
            Sveglia(controllerLanciaRazzi.gameObject);
            Sveglia(giocatore.gameObject);
            Sveglia(controllerLivello.contenitorePioli.gameObject);
            Sveglia(controllerLivello.batteria.gameObject);
            Sveglia(orologio.gameObject);
            Sveglia(oggettoControllore);
            if (scenaBoss != null) ScenaBoss.Sveglia(scenaBoss);
            Sveglia(canvas);
            // Sveglia turns every object on, so whatever must start hidden is switched off
            // afterwards: the three countdown digits, the post-game block, each star's particles
            // and the post-story menu.
            foreach (Transizione scritta in new[] { timerCooldown.scrittaTre, timerCooldown.scrittaDue, timerCooldown.scrittaUno }) scritta.gameObject.SetActive(false);
            controllerLivello.interfaccia.bloccoPostGioco.SetActive(false);
            // The star particles are switched off on their own as well as inside the menu. Each
            // keeps its own inactive flag, so they stay hidden when the menu is later shown.
            foreach (IncavoStella incavo in controllerLivello.menuPostStory.incaviStelle) incavo.particella.gameObject.SetActive(false);
            controllerLivello.menuPostStory.gameObject.SetActive(false);
            return controllerLivello;
        }

        /// <summary>
        /// The player: centro (its first child, the hands' graphics under its own first child), the inactive
        /// hand prefab, the rage audio, the red volume, the six particle systems.
        /// </summary>
        static Giocatore CostruisciGiocatore(ControllerCamera controllerCamera, ControllerLanciaRazzi controllerLanciaRazzi)
        {
            // The Giocatore component sits on the root. Everything else here is a child of that
            // root or of Centro.
            GameObject oggetto = Nuovo("Giocatore", null, typeof(Giocatore));
            Giocatore giocatore = oggetto.GetComponent<Giocatore>();

            giocatore.centro = Nuovo("Centro", oggetto.transform).transform;
            // There are four graphic slots, GraficaMano_0 to GraficaMano_3, and three columns,
            // Colonna_1 to Colonna_3, created after GraficheMani so that it stays Centro's first
            // child.
            Transform grafiche = Nuovo("GraficheMani", giocatore.centro).transform;
            for (int i = 0; i < 4; i++) Nuovo("GraficaMano_" + i, grafiche);
            for (int i = 1; i < 4; i++) Nuovo("Colonna_" + i, giocatore.centro);

            // ScenaBoss later reaches into this prefab's Mano.manoGrafica to add the wrist watch
            // with its launcher.
            giocatore.prefabMano = PrefabMano();
            giocatore.audioSourceRageMode = Nuovo("AudioRageMode", oggetto.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            giocatore.volumeShakerIncandescente = Nuovo("VolumeIncandescente", oggetto.transform, typeof(VolumeShaker)).GetComponent<VolumeShaker>();
            giocatore.particelleRageMode = Particelle("ParticelleRageMode", oggetto.transform);
            giocatore.particelleCaduta = Particelle("ParticelleCaduta", oggetto.transform);
            giocatore.particelleVittoria = Particelle("ParticelleVittoria", oggetto.transform);
            giocatore.particelleRinascita = Particelle("ParticelleRinascita", oggetto.transform);
            giocatore.particelleEsplosione = Particelle("ParticelleEsplosione", oggetto.transform);
            giocatore.particelleSalita = Particelle("ParticelleSalita", oggetto.transform);
            // These two references are set here, so the camera's back-reference at 292 completes
            // the pair.
            giocatore.controllerCamera = controllerCamera;
            giocatore.controllerLanciaRazzi = controllerLanciaRazzi;

            // The player's tuning is set in code rather than loaded. Rage mode and the largest
            // combo shake both use a count of 10.
            giocatore.impostazioniMano = new ImpostazioniMano();
            giocatore.comboNecessariePerRageMode = 10;
            giocatore.sogliaTempoCombo = 1.5f;
            giocatore.tempoCodaInput = 0.3f;
            giocatore.tempoCantTapDopoUnSalto = 0.1f;
            giocatore.velocitaMassima = 30f;
            giocatore.velocitaLerpRitmo = 2f;
            giocatore.velocitaAzzeramentoRitmo = 5f;
            giocatore.pitchMassimoSuonoCombo = 1.5f;
            giocatore.comboMassimaShake = 10;
            giocatore.skinDestra = Skin.Normale;
            giocatore.skinSinistra = Skin.Normale;
            return giocatore;
        }

        /// <summary>
        /// The hand: Mano on the root (kept inactive, so each copy wakes once the player is set), ManoGrafica on its child,
        /// a trigger box that meets the rungs, the skin hand to duplicate, audio, particles and the check point.
        /// </summary>
        static GameObject PrefabMano()
        {
            // Mano sits on the root and ManoGrafica on the Grafica child. The trigger box keeps
            // Unity's default 1×1×1 size.
            GameObject prefab = Motore.NuovoPrefab("Mano");
            Mano mano = prefab.AddComponent<Mano>();
            ManoGrafica manoGrafica = Nuovo("Grafica", prefab.transform, typeof(ManoGrafica)).GetComponent<ManoGrafica>();
            BoxCollider presa = prefab.AddComponent<BoxCollider>();
            presa.isTrigger = true;
            mano.manoGrafica = manoGrafica;

            // The graphics the player animates before the skin is put on.
            manoGrafica.animator = manoGrafica.gameObject.AddComponent<Animator>();
            manoGrafica.mesh = manoGrafica.gameObject.AddComponent<SkinnedMeshRenderer>();
            manoGrafica.particelleRage = Particelle("ParticelleRage", manoGrafica.transform);
            manoGrafica.particelleRageEsplosione = Particelle("ParticelleRageEsplosione", manoGrafica.transform);
            manoGrafica.materialeBruciato = Resources.Load<Material>("ManoBruciata");
            manoGrafica.materialeOscurato = Resources.Load<Material>("ManoOscurata");
            manoGrafica.materialeDannoIstantaneo = Resources.Load<Material>("ManoDanno");

            // Each call to PrefabManoBase builds a separate skin prefab. This one serves the
            // player's hand, while the boss hands get their own named ManoBossBase.
            manoGrafica.manoBaseDaDuplicare = PrefabManoBase("ManoBase");

            mano.audioSource = Nuovo("Audio", prefab.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            mano.audioSourceIncandescente = Nuovo("AudioIncandescente", prefab.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            mano.particellePreso = Particelle("ParticellePreso", prefab.transform);
            // Onda hangs under the grab particles, so it moves with them.
            Nuovo("Onda", mano.particellePreso.transform, typeof(LevaParticellaOnGhiaccio));
            mano.particelleMancato = Particelle("ParticelleMancato", prefab.transform);
            mano.particelleFumo = Particelle("ParticelleFumo", prefab.transform);
            mano.particelleBruciando = Particelle("ParticelleBruciando", prefab.transform);
            mano.particelleBucato = Particelle("ParticelleBucato", prefab.transform);
            // The check point has a SphereCollider, which is also handed over as a one-element
            // collider array.
            mano.puntoDiControlloAzioneFinita = Nuovo("PuntoDiControlloAzioneFinita", prefab.transform, typeof(SphereCollider)).transform;
            mano.colliderAzioneFinita = new Collider[] { mano.puntoDiControlloAzioneFinita.GetComponent<SphereCollider>() };

            // The children are activated before the root is switched off. Copies of the prefab
            // therefore carry active children and wait only on their own root.
            AttivaFigli(prefab);
            prefab.SetActive(false);
            return prefab;
        }

        /// <summary>
        /// A static flying object of the sky setting at the foot of the ladder: its balloon spawns while the hand is
        /// within 30 units and goes once the hand has climbed farther than 60.
        /// </summary>
        static GameObject PrefabOggettoVolante()
        {
            // This prefab is registered at 260 under OggettiVolanti/Mongolfiera, so loading that
            // name returns it.
            GameObject prefab = Motore.NuovoPrefab("OggettoVolante");
            OggettoVolante oggettoVolante = prefab.AddComponent<OggettoVolante>();
            oggettoVolante.statico = true;
            oggettoVolante.distanzaSpawn = 30;
            oggettoVolante.distanzaDisattivazione = 60;
            // The list holds one pair, mapping the sky setting to the balloon child. Unlike the
            // other prefabs here, AttivaFigli is not called, so the balloon keeps whatever state
            // Nuovo gives it.
            oggettoVolante.listaOggettiSpawnati = new List<OggettoVolante.CoppiaAmbientazioneGameObject> { new OggettoVolante.CoppiaAmbientazioneGameObject { ambientazione = Ambientazione.Cielo, oggettoSpawnato = Nuovo("Mongolfiera", prefab.transform) } };
            return prefab;
        }

        /// <summary>The skin hand a ManoGrafica duplicates: animator, mesh, materials and the damage watch.</summary>
        internal static GameObject PrefabManoBase(string nome)
        {
            // The root keeps its active state and only the children are activated. Basco and
            // BascoSpark are children that no field refers to.
            GameObject manoBase = Motore.NuovoPrefab(nome);
            SkinMano skin = manoBase.AddComponent<SkinMano>();
            Nuovo("Basco", manoBase.transform);
            Nuovo("BascoSpark", manoBase.transform);
            skin.animatorMano = manoBase.AddComponent<Animator>();
            skin.meshRenderer = manoBase.AddComponent<SkinnedMeshRenderer>();
            // The skin gets two hand materials, Mano and ManoRetro, in that order.
            skin.materialiMano = new[] { Resources.Load<Material>("Mano"), Resources.Load<Material>("ManoRetro") };
            skin.manoBruciataMaterial = Resources.Load<Material>("ManoBruciata");
            skin.manoElettrizzataMaterial = Resources.Load<Material>("ManoElettrizzata");
            skin.orologioDanni = Nuovo("OrologioDanni", manoBase.transform);
            skin.texture = Resources.Load<Texture>("ManoTexture");
            AttivaFigli(manoBase);
            return manoBase;
        }

        /// <summary>
        /// The rung: a trigger box tagged Piolo, the image behind it, and the parts every module works on.
        /// </summary>
        static Piolo PrefabPiolo()
        {
            // The Piolo tag is set on the root, the same object that carries the trigger box.
            GameObject prefab = Motore.NuovoPrefab("Piolo");
            prefab.tag = "Piolo";
            Piolo piolo = prefab.AddComponent<Piolo>();
            piolo.collisore = prefab.AddComponent<BoxCollider>();
            piolo.collisore.isTrigger = true;
            // The trigger is half a horizontal rung spacing wide and 1 unit in y and z.
            piolo.collisore.size = new Vector3(Costanti.distanzaPioliX / 2f, 1f, 1f);
            piolo.dati = new DatiPiolo();
            piolo.imgDietro = Nuovo("ImmagineDietro", prefab.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            piolo.spriteRosa = Resources.Load<Sprite>("PioloRosa");

            // Each module is a plain object held on the Piolo. Magnetico, Teletrasporto,
            // Incandescente and Salterino keep only their default field values.
            piolo.moduloMezzo = new Piolo.ModuloMezzo { blocco = Nuovo("BloccoMezzo", prefab.transform).transform };
            piolo.moduloElettrico = new Piolo.ModuloElettrico
            {
                canElettrizzare = true,
                particelle = Particelle("ParticelleElettrico", prefab.transform),
                bloom = Nuovo("BloomElettrico", prefab.transform),
                audioSource = Nuovo("AudioElettrico", prefab.transform, typeof(AudioSource)).GetComponent<AudioSource>()
            };
            // The rung piece is its own transform, with the breakable part under it, so the break
            // particles hang from the root and not from the piece.
            Transform pezzoPiolo = Nuovo("PezzoPiolo", prefab.transform).transform;
            piolo.moduloSpezzato = new Piolo.ModuloSpezzato
            {
                piolo = pezzoPiolo,
                pezzoDaRompere = Nuovo("PezzoDaRompere", pezzoPiolo),
                particelle = Particelle("ParticelleSpezzato", prefab.transform)
            };
            piolo.moduloIncandescente = new Piolo.ModuloIncandescente();
            piolo.moduloMobile = new Piolo.ModuloMobile { stantuffoDX = Stantuffo("StantuffoDX", prefab.transform), stantuffoSX = Stantuffo("StantuffoSX", prefab.transform) };
            piolo.moduloGhiacciato = new Piolo.ModuloGhiaccio { blocco = Nuovo("BloccoGhiaccio", prefab.transform).transform };
            piolo.moduloSalterino = new Piolo.ModuloSalterino();
            GameObject containerRazzo = Nuovo("ContainerRazzo", prefab.transform);
            // The rocket module's parts all hang from ContainerRazzo, so that container's
            // transform carries all of them together. Its delay is set to 1.
            piolo.moduloRazzo = new Piolo.ModuloRazzo
            {
                delay = 1f,
                containerRazzo = containerRazzo,
                scrittaSecondi = Nuovo("ScrittaSecondi", containerRazzo.transform, typeof(TextMeshPro)).GetComponent<TMP_Text>(),
                scalaTachimetro = Nuovo("Tachimetro", containerRazzo.transform, typeof(Scala)).GetComponent<Scala>(),
                oscillazioneRazzo = Nuovo("Oscillazione", containerRazzo.transform, typeof(Pendolo)).GetComponent<Pendolo>(),
                audioSourceSibilo = Nuovo("Sibilo", containerRazzo.transform, typeof(AudioSource)).GetComponent<AudioSource>(),
                particelleFumo = Particelle("FumoRazzo", containerRazzo.transform),
                particelleEsplosione = Particelle("EsplosioneRazzo", containerRazzo.transform),
                particelleRazzo = Particelle("ParticelleRazzo", containerRazzo.transform)
            };
            // The ghost rung is set to appear from two vertical rung spacings away.
            piolo.moduloGhost = new Piolo.ModuloGhost
            {
                distanzaComparsa = 2 * Costanti.distanzaPioliY,
                pezzoSinistra = Nuovo("PezzoGhostSinistra", prefab.transform, typeof(MeshRenderer)),
                pezzoCentrale = Nuovo("PezzoGhostCentrale", prefab.transform, typeof(MeshRenderer)),
                pezzoDestra = Nuovo("PezzoGhostDestra", prefab.transform, typeof(MeshRenderer)),
                particella = Particelle("ParticelleGhost", prefab.transform)
            };
            // The ghost's mesh renderers are looked up after the initializer, because the pieces
            // they come from are only created inside it.
            piolo.moduloGhost.meshPezzoSinistra = piolo.moduloGhost.pezzoSinistra.GetComponent<MeshRenderer>();
            piolo.moduloGhost.meshPezzoCentrale = piolo.moduloGhost.pezzoCentrale.GetComponent<MeshRenderer>();
            piolo.moduloGhost.meshPezzoDestra = piolo.moduloGhost.pezzoDestra.GetComponent<MeshRenderer>();
            piolo.moduloMagnetico = new Piolo.ModuloMagnetico();
            piolo.moduloTeletrasporto = new Piolo.ModuloTeletrasporto();
            piolo.moduloInvertito = new Piolo.ModuloInvertito { particella = Particelle("ParticelleInvertito", prefab.transform) };
            // The spiked module starts with empty spike arrays and an animation speed of 1.
            piolo.moduloSpinato = new Piolo.ModuloSpinato { velocitaAnimazione = 1f, spineDestra = new GameObject[0], spineSinistra = new GameObject[0] };

            // Only the children are activated here. The returned value is the Piolo component held
            // by the level controller.
            AttivaFigli(prefab);
            return piolo;
        }

        /// <summary>The moving rung's plunger: its block and the two scale scripts it starts and stops.</summary>
        static StantuffoPioloMobile Stantuffo(string nome, Transform padre)
        {
            // The plunger's root carries both StantuffoPioloMobile and a Scala, and that Scala
            // becomes scriptMovimentoPiolo. A second Scala on the Stantuffo child becomes
            // scriptMovimentoStantuffo.
            StantuffoPioloMobile stantuffo = Nuovo(nome, padre, typeof(StantuffoPioloMobile), typeof(Scala)).GetComponent<StantuffoPioloMobile>();
            stantuffo.blocco = Nuovo("Blocco", stantuffo.transform).transform;
            stantuffo.scriptMovimentoPiolo = stantuffo.GetComponent<Scala>();
            stantuffo.scriptMovimentoStantuffo = Nuovo("Stantuffo", stantuffo.transform, typeof(Scala)).GetComponent<Scala>();
            return stantuffo;
        }

        /// <summary>The HUD: the game and post-game blocks, the combo group and bar, the rage label and particles.</summary>
        static Interfaccia CostruisciInterfaccia(Transform canvas, ControllerLivello controllerLivello)
        {
            // The HUD's idle threshold for the home button is 5. The rage particles' emission is
            // given as a range from 5 to 50.
            Interfaccia interfaccia = Nuovo("Interfaccia", canvas, typeof(RectTransform), typeof(Interfaccia)).GetComponent<Interfaccia>();
            interfaccia.controllerLivello = controllerLivello;
            interfaccia.sogliaTempoIdlePulsanteHome = 5f;
            interfaccia.emissioneMinimaParticelleRageMode = 5f;
            interfaccia.emissioneMassimaParticelleRageMode = 50f;
            // The game block and the post-game block are siblings. Costruisci hides the post-game
            // block once the canvas has woken.
            interfaccia.bloccoGioco = Nuovo("BloccoGioco", interfaccia.transform, typeof(RectTransform));
            interfaccia.bloccoPostGioco = Nuovo("BloccoPostGioco", interfaccia.transform, typeof(RectTransform));
            // The combo text and bar are children of the combo group, so the group's transform
            // carries both. The open and closed positions are siblings of the group inside the
            // game block.
            interfaccia.gruppoCombo = Transizione("GruppoCombo", interfaccia.bloccoGioco.transform);
            interfaccia.posizioneComboChiusa = Nuovo("PosizioneComboChiusa", interfaccia.bloccoGioco.transform, typeof(RectTransform)).transform;
            interfaccia.posizioneComboAperta = Nuovo("PosizioneComboAperta", interfaccia.bloccoGioco.transform, typeof(RectTransform)).transform;
            interfaccia.scrittaCombo = Nuovo("ScrittaCombo", interfaccia.gruppoCombo.transform, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
            interfaccia.barraCombo = Nuovo("BarraCombo", interfaccia.gruppoCombo.transform, typeof(RectTransform)).GetComponent<RectTransform>();
            interfaccia.labelRage = Nuovo("LabelRage", interfaccia.bloccoGioco.transform, typeof(RectTransform)).transform;
            interfaccia.particelleRageMode = Particelle("ParticelleRageMode", interfaccia.bloccoGioco.transform);
            interfaccia.particelleEntraRageMode = Particelle("ParticelleEntraRageMode", interfaccia.bloccoGioco.transform);
            interfaccia.gruppoInAlto = Nuovo("GruppoInAlto", interfaccia.bloccoGioco.transform, typeof(RectTransform)).transform;
            return interfaccia;
        }

        /// <summary>
        /// The post-story screen: its transition child, the three star sockets, the perfect badge and its buttons (the
        /// next level's play, home and shop in the lower bar).
        /// </summary>
        static MenuPostStory CostruisciMenuPostStory(Transform canvas)
        {
            // Only the play button is stored on the menu. The home and shop buttons are reached
            // through gruppoInferiore, which they hang from.
            MenuPostStory menu = Nuovo("MenuPostStory", canvas, typeof(RectTransform), typeof(MenuPostStory)).GetComponent<MenuPostStory>();
            menu.tipoMenu = TipoMenu.PostStory;
            // The menu's Transizione child is passed to Animata with true, and no field refers to
            // it.
            Animata(Transizione("Transizione", menu.transform), true);
            menu.scrittaLivello = Nuovo("ScrittaLivello", menu.transform, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
            menu.intercettatore = Nuovo("Intercettatore", menu.transform, typeof(RectTransform));
            menu.pulsantePlay = ScenaModalita.Pulsante(menu.transform, "PulsantePlay", menu.PusantePlay);
            menu.gruppoInferiore = Transizione("GruppoInferiore", menu.transform);
            ScenaModalita.Pulsante(menu.gruppoInferiore.transform, "PulsanteHome", menu.PulsanteHome);
            ScenaModalita.Pulsante(menu.gruppoInferiore.transform, "PulsanteShop", menu.PulsanteShop);
            menu.gruppoSuperiore = Transizione("GruppoSuperiore", menu.transform);
            menu.bloccoPunteggio = Nuovo("BloccoPunteggio", menu.transform, typeof(RectTransform));
            // There are exactly three star sockets, each with its Transizione star and its
            // particles. Costruisci switches those particles off after waking.
            menu.incaviStelle = new IncavoStella[3];
            for (int i = 0; i < 3; i++)
            {
                IncavoStella incavo = Nuovo("IncavoStella_" + i, menu.bloccoPunteggio.transform, typeof(RectTransform), typeof(IncavoStella)).GetComponent<IncavoStella>();
                incavo.stella = Transizione("Stella", incavo.transform);
                incavo.particella = Particelle("Particella", incavo.transform);
                menu.incaviStelle[i] = incavo;
            }
            menu.diamante = Nuovo("Diamante", menu.transform, typeof(RectTransform));
            menu.particelleDiamante = Particelle("ParticelleDiamante", menu.transform);
            menu.labelPerfetto = Nuovo("LabelPerfetto", menu.transform, typeof(RectTransform));
            return menu;
        }

        /// <summary>
        /// The tutorial panel the level's events show: text, finger animation, the group that shows and hides it, the
        /// skip button and its transition (static: the group hides the panel, which stays active for the next step).
        /// </summary>
        static Tutorial CostruisciTutorial(Transform canvas, ControllerLivello controllerLivello)
        {
            // Here the Transizione sits on the tutorial's own object and is marked static. In the
            // boss tutorial built by ScenaBoss, the Transizione is on a separate Pannello child.
            Tutorial tutorial = Nuovo("Tutorial", canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(Animator), typeof(Transizione), typeof(Tutorial)).GetComponent<Tutorial>();
            tutorial.controllerLivello = controllerLivello;
            tutorial.scritta = Nuovo("Scritta", tutorial.transform, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
            tutorial.animazione = tutorial.GetComponent<Animator>();
            tutorial.canvasGroup = tutorial.GetComponent<CanvasGroup>();
            tutorial.transizione = tutorial.GetComponent<Transizione>();
            // Because the Transizione is static, hiding goes through the CanvasGroup, which leaves
            // the panel active between tutorial steps.
            tutorial.transizione.statico = true;
            tutorial.bottoneSkipTutorial = Nuovo("BottoneSkip", tutorial.transform, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
            return tutorial;
        }

        /// <summary>A new object under padre, inactive until its scene is woken.</summary>

        /// <summary>The children of a prefab are active in it; the prefab itself stays out of the scene.</summary>

        /// <summary>Wakes a built hierarchy as a loaded scene does: every object active once it is wired.</summary>
    }
}
