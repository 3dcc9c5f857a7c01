/*
 * Prepares a level at load time. It can register and spawn sprites, prefab copies, pooled objects
 * and named battle effects at DefaultPosition so they already exist before play. It also runs a
 * chain of tasks through the TaskBasedManager base, with one task working at a time. Awake shows
 * the loading screen and finds the level FSM object. Start then stores the static instance and
 * queues four tasks. The last task signals the loading screen and the level FSMs, then destroys
 * this GameObject along with the sprites and prefab copies parented under it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/PreloaderComponent")]
    public class PreloaderComponent : TaskBasedManager
    {
        public List<Sprite> PreloadSprites = new List<Sprite>(2);
        public List<GameObject> PreloadObjects = new List<GameObject>(2);
        public List<GameObject> PreloadRecyclableObjects = new List<GameObject>(2);
        /// <summary>
        /// RegisterPreloadObjects appends to this list, so each call to PreloadPreDefinedObjects
        /// queues the built-in effect names again.
        /// </summary>
        public List<string> PreloadEffectNames = new List<string>(2);

        /// <summary>
        /// Every preloaded object is moved to this point. The two-argument constructor leaves z at
        /// 0.
        /// </summary>
        public Vector3 DefaultPosition = new Vector3(0, 1000);

        private Transform m_CachedTransform;
        /// <summary>
        /// Set in Start. DoPreloadSprites and DoPreloadObjects parent under Instance, so they need
        /// Start to have run first.
        /// </summary>
        static private PreloaderComponent m_Instance;
        [SerializeField]
        GameObject m_LoadingScreen;
        private GameObject m_CachedGameObject;
        static private PreloaderComponent Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// Caches the transform on first access. CachedGameObject below does the same for the
        /// GameObject.
        /// </summary>
        public Transform CachedTransform
        {
            get
            {
                if (null == m_CachedTransform)
                    m_CachedTransform = transform;
                return m_CachedTransform;
            }
        }

        public GameObject CachedGameObject
        {
            get
            {
                if (null == m_CachedGameObject)
                    m_CachedGameObject = gameObject;
                return m_CachedGameObject;
            }
        }

        public void RegisterPreloadObjects()
        {
            // Queues 20 damage texts and 4 each of the blue sector, red sector and red sector
            // trail effects, 32 names in all.
            for (int i = 0; i < 20; i++)
            {
                this.PreloadEffectNames.Add("DamageText");
            }

            for (int i = 0; i < 4; i++)
            {
                this.PreloadEffectNames.Add(BattleEffectManager.BlueSectorEffectName);
            }

            for (int i = 0; i < 4; i++)
            {
                this.PreloadEffectNames.Add(BattleEffectManager.RedSectorEffectName);
            }

            for (int i = 0; i < 4; i++)
            {
                this.PreloadEffectNames.Add(BattleEffectManager.RedSectorTrailEffectName);
            }
        }

        public void PreloadPreDefinedObjects()
        {

            // Registration comes first so the built-in names are in the list before
            // DoPreloadEffectObjects walks it.
            RegisterPreloadObjects();

            DoPreloadSprites();
            DoPreloadObjects();
            DoPreloadRecyclableObjects();
            DoPreloadEffectObjects();

        }
        protected void DoPreloadSprites()
        {
            if (PreloadSprites != null)
            {
                for (int index = 0; index < PreloadSprites.Count; index++)
                {
                    // Each sprite gets its own GameObject with a UI Image, so the sprite stays
                    // referenced by a live object.
                    var go = new GameObject("sprite");
                    // Set before parenting, so this local position is also the world position.
                    // SetParent keeps world position by default, so the object stays at
                    // DefaultPosition.
                    go.transform.localPosition = DefaultPosition;

                    var uiSprite = go.AddComponent<UnityEngine.UI.Image>();
                    uiSprite.sprite = PreloadSprites[index];

                    go.transform.SetParent(Instance.CachedTransform);
                }
            }
        }
        protected void DoPreloadObjects()
        {
            if (null != PreloadObjects)
            {
                for (int index = 0; index < PreloadObjects.Count; index++)
                {
                    // The copy is shrunk to 0.02 scale and parented under this object, so it is
                    // destroyed together with the preloader.
                    GameObject go = UnityEngine.Object.Instantiate(PreloadObjects[index]as GameObject);
                    go.transform.localScale = new Vector3(0.02f, 0.02f);
                    go.transform.localPosition = DefaultPosition;
                    go.transform.SetParent(Instance.CachedTransform);

                    // The search includes inactive children. Each Image is moved directly under
                    // the copy and switched on, so Images in inactive branches become active too.
                    var imgs = go.GetComponentsInChildren<UnityEngine.UI.Image>(true);
                    for (int i = 0; i < imgs.Length; i++)
                    {
                        imgs[i].transform.SetParent(go.transform);
                        imgs[i].gameObject.SetActive(true);
                        imgs[i].enabled = true;
                    }

                    // Same treatment for Text components as for the Images above.
                    var texts = go.GetComponentsInChildren<UnityEngine.UI.Text>(true);
                    for (int i = 0; i < texts.Length; i++)
                    {
                        texts[i].transform.SetParent(go.transform);
                        texts[i].gameObject.SetActive(true);
                        texts[i].enabled = true;
                    }
                }
            }
        }
        protected void DoPreloadRecyclableObjects()
        {
            if (null != PreloadRecyclableObjects)
            {
                for (int index = 0; index < PreloadRecyclableObjects.Count; index++)
                {
                    GameObject obj = PreloadRecyclableObjects[index];
                    // Only prefabs carrying a RecyclableObjectComponent are spawned through the
                    // pool; the rest are skipped without notice.
                    if (obj.GetComponent<RecyclableObjectComponent>() != null)
                    {
                        GameObject go = ObjectSpawnPoolManager.Instance.SpawnObject(PreloadRecyclableObjects[index],
                            DefaultPosition, Quaternion.identity, true);
                        go.transform.localPosition = DefaultPosition;
                    }
                }
            }
        }
        protected void DoPreloadEffectObjects()
        {
            if (null != PreloadEffectNames)
            {
                for (int index = 0; index < PreloadEffectNames.Count; index++)
                {
                    string effectName = PreloadEffectNames[index];
                    // Names containing a slash are spawned as not recyclable; every other name is
                    // spawned as recyclable.
                    bool isRecyclable = !effectName.Contains("/");
                    GameObject go = BattleEffectManager.Instance.SpawnAutoRecycledEffect(effectName, Vector3.zero, isRecyclable);

                    // A spawn that returns null is skipped.
                    if (null != go)
                    {
                        go.transform.localPosition = DefaultPosition;
                        // An effect with a Bezier path gets a zero-length path at DefaultPosition,
                        // with start and end equal, lasting the monster trail duration.
                        BezierPathComponent path = go.GetComponent<BezierPathComponent>();
                        if (path != null)
                            path.Init(BattleEffectManager.MONSTER_TRAIL_EFFECT_DURATION,
                                 new Vector3(DefaultPosition.x, DefaultPosition.y, 0), new Vector3(DefaultPosition.x, DefaultPosition.y, 0), Color.white, 0, null);
                    }
                }

            }
        }
        protected override void Awake()
        {
            base.Awake();

            // With a limit of one, the tasks queued in Start can only work one at a time.
            m_MaxConcurrentWorkingTasks = 1;

            if (null != m_LoadingScreen)
                m_LoadingScreen.SetActive(true);
            // Looked up by name. EnterTheGame calls GetComponents on it, so the scene must contain
            // an object with this name.
            m_LevelFSM = GameObject.Find ("LevelSceneFSM");
        }

        GameObject m_LevelFSM;
     
        /// <summary>
        /// Sends Execute to the loading screen's FSM when there is one, then sends LoadingFinished
        /// to every FSM on the level object.
        /// </summary>
        void EnterTheGame()
        {
            PlayMakerFSM fsm = null != m_LoadingScreen ? m_LoadingScreen.GetComponent<PlayMakerFSM>() : null;
            if (null != fsm)
                fsm.SendEvent("Execute");

            // Drops the loading-screen reference once its event has been sent.
            m_LoadingScreen = null;
            PlayMakerFSM [] _fsms = m_LevelFSM.GetComponents<PlayMakerFSM> ();
            if (_fsms != null) {
                foreach (PlayMakerFSM load in _fsms) {
                    load.SendEvent ("LoadingFinished");
                }
            }
        }

        void Start()
        {
            // Set before any task is queued, because EnterGameTask reaches this object only
            // through Instance.
            m_Instance = this;
            AddTask(new LoadCharacterSpineTask());
            AddTask(new ClearPreloadSpineTask());
            AddTask(new LoadEffectSpineTask());
            // Queued last because its Start destroys this GameObject, and this manager with it.
            AddTask(new EnterGameTask());
        }

        private class LoadCharacterSpineTask : Task
        {
            private int Counter;
            public LoadCharacterSpineTask()
            {
            }

            public override void Start()
            {
            }

            public override void Update()
            {
            }

            public override void End()
            {
            }

            public override bool IsDone()
            {
                // Done while Counter holds 0, its default value.
                return 0 == Counter;
            }
        }

        private class LoadEffectSpineTask : Task
        {
            public LoadEffectSpineTask()
            {
            }

            public override void Start()
            {
            }

            public override void Update()
            {
            }

            public override void End()
            {
            }

            public override bool IsDone()
            {
                return true;
            }
        }

        private class ClearPreloadSpineTask : Task
        {
            public ClearPreloadSpineTask()
            {

            }

            public override void Start()
            {
            }

            public override void Update()
            {
            }

            public override void End()
            {
            }

            public override bool IsDone()
            {
                return true;
            }
        }

        private class EnterGameTask : Task
        {
            public EnterGameTask()
            {

            }

            public override void Start()
            {
                // Signals first, then destroys the preloader GameObject and everything parented
                // under it.
                Instance.EnterTheGame();
                GameObject.Destroy(Instance.CachedGameObject);
            }

            public override void Update()
            {
            }

            public override void End()
            {

            }

            public override bool IsDone()
            {
                return true;
            }
        }
    }
}
