/*
 * Builds and controls one map page of the world view. It holds the map's "<world>-<map>" ID, fills
 * its chapter layer with chapter icons or lock icons at each chapter's x/y, and later toggles,
 * selects or dims them. MapPage creates each instance and calls initMapItem first so the ID
 * exists, then SetMapProgressStatus, then initChapterIconItem. Each chapter icon's image load is
 * counted through the MapPage found in Awake, and that page's ResourceLoadComplete callback
 * records its end. ChapterIconList, filled during chapter setup, is what the selection and
 * visibility methods later walk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class MapItem : MonoBehaviour
    {
        /// <summary>
        /// Lock icon prefab placed over chapters that cannot be shown yet, and over newly reached
        /// chapters so the unlock animation can play.
        /// </summary>
        [SerializeField]
        private GameObject LockChapterTemplateTarget;
        /// <summary>
        /// Shared parent for every chapter icon, lock icon and chapter path of this map.
        /// </summary>
        [SerializeField]
        private GameObject ChapterTemplateTarget;
        [SerializeField]
        private GameObject ChapterItemTemplate;
        /// <summary>
        /// Chapter icons added by initChapterIconItem; SetSelectChapterIconItem and
        /// SetChapterIconItemActive iterate it.
        /// </summary>
        [SerializeField]
        private List<ChapterItem> ChapterIconList = new List<ChapterItem>();
        /// <summary>
        /// Lock objects hidden and shown together with the chapter icons by the selection and
        /// visibility methods.
        /// </summary>
        [SerializeField]
        private List<GameObject> LockChapterList = new List<GameObject>();
        public Image MapImage;
        public GameObject EffectTarget;
        private MapPage m_MapPage;

        private string m_MapID;
        
        public string MapID
        {
            get
            {
                return m_MapID;
            }
            set
            {
                m_MapID = value;
            }
        }

        /// <summary>
        /// Looked up once here. initChapterIconItem reports every chapter image load to this page,
        /// so a MapPage must already be in the scene.
        /// </summary>
        private void Awake()
        {
            m_MapPage = FindObjectOfType<MapPage>();
        }

        public void initMapItem(string mapID)
        {
            MapID = mapID;
        }

        public void initChapterIconItem(WorldContent.World.Map map)
        {
            if (map == null)
                return;

            // Chapters of a map the player cannot see get neither icons nor locks.
            if (LevelSystem.Instance.CanShowTheMap(m_MapID) == false) {
                return;
            }

            foreach (WorldContent.World.Map.Chapter chapter in map.chapterList)
            {
                // With MapID "1-2" and chapter id 3 this gives "1-2-3", the form that
                // MapPage.OnClickChapter splits on '-'.
                string chapterID = string.Format("{0}-{1}", MapID, chapter.id);
                // Chapter "1-1-1" is skipped and gets no icon of either kind.
                if (chapterID.Equals("1-1-1")) {
                    continue;
                }

                // A chapter that cannot be shown only gets a lock icon at its position, and no
                // ChapterItem.
                if (!LevelSystem.Instance.CanShowTheChapter(chapterID))
                {
                    if (LockChapterTemplateTarget != null)
                    {
                        GameObject lockIconItem = Instantiate(LockChapterTemplateTarget) as GameObject;
                        lockIconItem.transform.SetParent(ChapterTemplateTarget.transform);
                        lockIconItem.transform.localScale = Vector3.one;
                        // The lock is placed at the chapter's content coordinates, so it sits
                        // where the chapter icon would be.
                        lockIconItem.transform.localPosition = new Vector3(chapter.x, chapter.y, 0.0f);
                        if (!LevelSystem.Instance.CanShowTheMap(MapID)) {
                            Transform child = lockIconItem.transform.GetChild(0);
                            if (child != null) {
                                Image imageCompont = child.GetComponent<Image>();
                                if (imageCompont != null) {
                                    imageCompont.color = new Color32(77, 77, 77, 255);
                                }
                            }
                        }
                    }

                    continue;
                }

                string imageName = ContentManager.Instance.GetImageName(chapter.imageID);
                if (ChapterItemTemplate != null)
                {
                    GameObject chapterIconItem = Instantiate(ChapterItemTemplate) as GameObject;
                    ChapterItem iconItem = chapterIconItem.GetComponent<ChapterItem>();
                    if (iconItem != null)
                    {
                        iconItem.initChapterIconItem(chapterID, chapter);
                        // The request is counted before LoadImage starts, so the pending count
                        // already includes this image when its completion callback decrements it.
                        m_MapPage.ResourceLoadRequest();
                        ContentResLoadManager.Instance.LoadImage(imageName, iconItem.ChapterIconImage, m_MapPage.ResourceLoadComplete);
                        chapterIconItem.transform.SetParent(ChapterTemplateTarget.transform);
                        chapterIconItem.transform.localScale = Vector3.one;
                        chapterIconItem.transform.localPosition = new Vector3(chapter.x, chapter.y, 0.0f);

                        // The path object is moved out of the icon into the shared chapter layer,
                        // keeping its local layout. This lets it be toggled apart from the icon.
                        Transform tempPath = iconItem.PathTemplateTarget.transform;
                        tempPath.SetParent(ChapterTemplateTarget.transform, false);

                        iconItem.SetChapterProgressStatus(true);
                        ChapterIconList.Add(iconItem);

                        // A newly reached chapter, or any chapter of a newly reached map, gets a
                        // lock overlay that the unlock effect component animates. Chapter "1-1-2"
                        // is the exception.
                        if (LevelSystem.Instance.IsNewChapter(chapterID) || LevelSystem.Instance.IsNewMap(map.id)) {
                            if (chapterID.Equals("1-1-2") == false) {
                                UnlockChapterEffectComponent unlockManager = FindObjectOfType<UnlockChapterEffectComponent>();
                                if (unlockManager != null && LockChapterTemplateTarget != null && ChapterTemplateTarget != null) {
                                    GameObject lockIconItem = Instantiate(LockChapterTemplateTarget) as GameObject;

                                    unlockManager.CloseChapter = lockIconItem.GetComponent<Animator>();
                                    unlockManager.NewChapter = iconItem.GetNewChapterAnimator();
                                    unlockManager.NewChapterItem = iconItem;

                                    // The real icon and its frame are hidden, so only the lock
                                    // shows until the unlock animation reveals them.
                                    if (iconItem.ChapterFrame != null && iconItem.ChapterIconImage != null) {
                                        iconItem.ChapterIconImage.gameObject.SetActive(false);
                                        iconItem.ChapterFrame.SetActive(false);
                                    }

                                    lockIconItem.transform.SetParent(ChapterTemplateTarget.transform);
                                    lockIconItem.transform.localScale = Vector3.one;
                                    lockIconItem.transform.localPosition = new Vector3(chapter.x, chapter.y, 0.0f);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides every chapter icon except the one with this ID, every path including the selected
        /// chapter's own, and every lock object. SetChapterIconItemActive(true) brings them back.
        /// </summary>
        public void SetSelectChapterIconItem(string chapterID)
        {
            foreach (ChapterItem iconItem in ChapterIconList)
            {
                if (iconItem != null)
                {
                    if (!string.Equals(iconItem.ChapterID, chapterID))
                    {
                        iconItem.gameObject.SetActive(false);
                    }
                    iconItem.PathTemplateTarget.SetActive(false);
                }
            }
            foreach (var obj in LockChapterList) {
                if (obj != null) {
                    obj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows or hides each chapter icon together with its path, and each lock object.
        /// MapPage.ResetMapPage uses it to restore the current map after a selection.
        /// </summary>
        public void SetChapterIconItemActive(bool active)
        {
            for (int index = 0; index < ChapterIconList.Count; ++index)
            {
                if (ChapterIconList[index] != null)
                {
                    ChapterIconList[index].gameObject.SetActive(active);
                    ChapterIconList[index].PathTemplateTarget.SetActive(active);
                }
            }
            for (int index = 0; index < LockChapterList.Count; ++index)
            {
                if (LockChapterList[index] != null)
                {
                    LockChapterList[index].SetActive(active);
                }
            }
        }

        /// <summary>
        /// A reachable map gets full colour. Otherwise the image is dimmed to 30% grey, and each
        /// particle system under EffectTarget gets a faint grey start colour, so only effects
        /// attached before this call are tinted.
        /// </summary>
        public void SetMapProgressStatus(bool active)
        {
            if (active) {
                if (MapImage != null) {
                    MapImage.color = new Color(1f, 1f, 1f, 1f);
                }
            } else {
                if (MapImage != null) {
                    MapImage.color = new Color(0.3f, 0.3f, 0.3f, 1f);
                }
                ParticleSystem[] particleList = EffectTarget.GetComponentsInChildren<ParticleSystem>();
                if (particleList.Length > 0) {
                    foreach (var particle in particleList) {
                        var main = particle.main;
                        main.startColor = new Color(0.302f, 0.302f, 0.302f, 0.118f);
                    }
                }
            }
        }
    }
}
