/*
 * Builds the map-point indicator for the first world and keeps it in step with the map slider.
 * There is one point per map, and a light child on each point marks the current map. MapPage calls
 * InitMapTab once after building the maps. Slider index changes and MapPage's index restore both
 * call ChangeMapPoint, which moves the light, shows the map name and saves the index to
 * PlayerPrefs for the next load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
    public class MapTab : MonoBehaviour
    {
        [SerializeField]
        private GameObject MapPointTemplate;
        [SerializeField]
        private GameObject MapPointTarget;
        [SerializeField]
        private FixedItemPosition MapSlider;
        [SerializeField]
        private SendSlideMessage MapSlideMessage;
        [SerializeField]
        private Text MapNameText;

        private WorldContent.World m_WorldContent;
        private GameObject UICanvas;
        /// <summary>
        /// Index of the lit point. It starts at UIPageSystem.MainMenuStartPageIndex until
        /// ChangeMapPoint sets it.
        /// </summary>
        private int m_CurrentPageCount = UIPageSystem.MainMenuStartPageIndex;
        private List<GameObject> MapPointList = new List<GameObject>();
        private List<GameObject> MapPointLightList = new List<GameObject>();

        public int CurrentPageIndex
        {
            get
            {
                return m_CurrentPageCount;
            }
        }

        public void InitMapTab()
        {
            UICanvas = GameObject.Find("UICanvas");
            RectTransform UIRectTransform = UICanvas.GetComponent<RectTransform>();
            // Screen.width/2 is integer division, and scaling it by canvas width over screen width
            // puts the tab at about half the canvas width. A 1080-pixel screen with a 720-wide
            // canvas gives x 360.
            transform.localPosition = new Vector3(Screen.width/2*UIRectTransform.rect.width/Screen.width, 0.0f, 0.0f);

            if (ContentManager.Instance.GetWorldContent().worldList.Count>0)
            {
                m_WorldContent = ContentManager.Instance.GetWorldContent().worldList[0];
            }
            if(m_WorldContent != null)
            {
                for(int index =0; index < m_WorldContent.mapList.Count; index++)
                {
                    GameObject MapPoint = Instantiate(MapPointTemplate) as GameObject;
                    MapPoint.transform.SetParent(MapPointTarget.transform,false);
                    MapPoint.name = "mapPoint" + index;
                    MapPointList.Add(MapPoint);

                    // Child 1 of each point is its light, so the lights are listed in the same
                    // order as the points.
                    Transform temp = MapPoint.transform.GetChild(1);
                    if(temp != null)
                        MapPointLightList.Add(temp.gameObject);
                }

                if(MapSlider != null)
                {
                    MapSlider.OnUpdateItemIndexEvent += ChangeMapPoint;
                    for(int index =0; index < m_WorldContent.mapList.Count; index ++)
                    {
                        // Copied so that each listener captures its own index rather than the
                        // shared loop variable.
                        int num = index;
                        if(MapPointList[index] != null)
                        {
                            Button iconButton = MapPointList[index].GetComponentInChildren<Button>(true);
                            if(iconButton != null)
                            {
                                iconButton.onClick.AddListener(() => { if(MapSlider != null) { MapSlider.ChangeTargetPosition(num); } });
                            }
                        }  
                    }
                    
                    if(MapPointTarget != null)
                    {
                        GridLayoutGroup grid = MapPointTarget.GetComponent<GridLayoutGroup>();
                        if(grid != null)
                        {
                            // The height covers the gaps between points: 4 maps with cell 40 and
                            // spacing 10 give 3 × 50 = 150. An empty list gives -50, which is
                            // clamped to 0.
                            int row = m_WorldContent.mapList.Count-1;
                            float dy = grid.cellSize.y + grid.spacing.y;
                            RectTransform rectTransform = MapPointTarget.GetComponent<RectTransform>();
                            if(rectTransform != null)
                            {
                                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, Mathf.Max(0.0f, row * dy));
                            }
                        }
                    }
                }
            }
        }

        public void ChangeMapPoint(int pageIndex)
        { 
            // Nothing changes unless the current index has a light. The old light is turned off
            // before the index moves.
            if (MapPointLightList.Count > m_CurrentPageCount && MapPointLightList[m_CurrentPageCount] != null)
            {
                MapPointLightList[m_CurrentPageCount].SetActive(false);
                m_CurrentPageCount = pageIndex;
                if(MapSlideMessage != null)
                {
                    MapSlideMessage.ChangeTargetPosition(m_CurrentPageCount);
                }
                MapPointLightList[m_CurrentPageCount].SetActive(true);

                if(MapNameText != null) {
                    MapNameText.text = ContentLocaleTable.GetMapName(m_WorldContent.id, m_WorldContent.mapList[m_CurrentPageCount].id);
                }

                PlayerPrefs.SetInt("MapIndex", m_CurrentPageCount);
                PlayerPrefs.Save();
            }
        }
    }
}
