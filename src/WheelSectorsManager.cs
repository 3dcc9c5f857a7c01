/*
 * Builds the ring of sectors around a wheel and decides which sectors a skill may use. Start
 * measures the angular half-width of a hero slot, then creates one sector object per
 * SectorTypeList entry, evenly spaced around the root. Selection works as a sequence of calls on
 * shared state. BeginSearchSector fills m_AvailableSectors with every sector, and MustHaveSectors
 * and ExcludedSectors may then seed or prune it. GetAvailableSectors filters it by SectorRules and
 * narrows it to the requested count, and EndSearchSector returns it and can premark the picks.
 * Helpers map sectors to list indices, interrupt sector skills and split an angle spanning several
 * sectors into per-sector percentages.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse {

    public class WheelSectorsManager : MonoBehaviour {

        public struct HeroCollideInfo {
            public int HeroIndex;       // Index at the List
            public float Percentage;    // Percentage not angle
        }

        /// <summary>
        /// Percentage values come from ComputeSlotPercentageAmount, where 100 is the whole angular
        /// width of a hero slot.
        /// </summary>
        public struct SectorCollideInfo {
            public int SectorIndex;     // Index at the List
            public float Percentage;    // Percentage not angle
        }

        /// <summary>
        /// Combinable selection rules: Front and Back restrict by SectorType only when exactly one
        /// of them is set, Adjacency asks for a contiguous run, NotBlue and NotRed exclude attack
        /// and damage sectors, and NotAny sets both exclusions.
        /// </summary>
        [System.Flags]
        public enum SectorRules {
            Front = 1 << 0,
            Back = 1 << 1,
            Adjacency = 1 << 2,
            NotBlue = 1 << 3,
            NotRed = 1 << 4,
            NotAny = (1 << 3) | (1 << 4)
        }

        public enum SectorType {
            FRONT = 0,      // 正面: 0
            BACK = 1,       // 反面: 1
        }

        private static WheelSectorsManager m_Instance;  // Self-instance

        /// <summary>
        /// One entry per sector, in sector order. Its count sets how many sectors are created and
        /// the angle each one covers, and GetAvailableSectors reads it by a sector's list index.
        /// </summary>
        public List<SectorType> SectorTypeList;
        public Transform SectorRootTransform;           // Sectors will be created under this node
        public GameObject SectorTextsRoot;              // 扇格內文字的 parent
        /// <summary>
        /// Angle in degrees from the wheel centre to the corner of a hero slot's frame, measured in
        /// Start; it stays 0 if the wheel, the first cell or its Frame child is missing.
        /// </summary>
        private float m_SlotHalfTheta;

        public GameObject SectorTemplate; 

        private float m_SectorRegionAngle;              // Runtime Cache

        /// <summary>
        /// Rotation, in sectors, applied to indices by GetSectorGameObjectByIndex and
        /// MustHaveSectors; each of them resets it first, so the most recent call's value wins.
        /// </summary>
        private int m_RandomSlotOffset;                 // Used for MustHaveSector

        private WheelComponent m_WheelComponent;
        private float m_HeroSlotAngle;

        private List<GameObject> m_SectorList;          // The list which contains all sector game objects
        /// <summary>
        /// Sectors that selection must take first; it may hold null where a requested sector was
        /// excluded by the rules.
        /// </summary>
        private List<GameObject> m_MustHaveSectors;     // The list that gathers Must-Have Sectors
        /// <summary>
        /// Working list of the current search. The adjacency path replaces it with a new list;
        /// other paths clear and refill the same object.
        /// </summary>
        private List<GameObject> m_AvailableSectors;    // The list that gathers Available Sectors

        private Transform m_CachedTransform;            // Runtime Cache, P.S. After Awake

        /// <summary>
        /// Buffer reused across non-adjacent picks.
        /// </summary>
        private List<GameObject> m_ResultSectors;

        public static WheelSectorsManager Instance {
            get { return m_Instance; }
        }

        /// <summary>
        /// Checks only whether the component is present, enabled or not, and needs the sectors to
        /// have been created.
        /// </summary>
        public bool ContainsSectorAttackBuff {
            get {
                for( int i = 0; i < m_SectorList.Count; i++ ){
                    if( null != m_SectorList[i].GetComponent<SectorDamageSkillComponent>() ){
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Degrees per sector, computed on first read and cached. A value of 0 means not yet
        /// computed, so with no types it keeps returning 0. Example: 6 types give 60.
        /// </summary>
        private float SectorRegionAngle {
            get {
                if( 0f == m_SectorRegionAngle ){
                    if( null != SectorTypeList && SectorTypeList.Count > 0 ){
                        m_SectorRegionAngle = 360f / SectorTypeList.Count;
                    }
                }
                return m_SectorRegionAngle;
            }
        }

        /// <summary>
        /// Degrees per hero slot, cached the same way; for example, 8 slots give 45.
        /// </summary>
        private float HeroSlotAngle {
            get {
                if( 0f == m_HeroSlotAngle && null != m_WheelComponent && m_WheelComponent.NumberOfSlots > 0 ){
                    m_HeroSlotAngle = 360f / m_WheelComponent.NumberOfSlots;
                }
                return m_HeroSlotAngle;
            }
        }

        public List<GameObject> SectorList {
            get { return m_SectorList; }
        }

        public Transform CachedTransform {
            get {
                if( null == m_CachedTransform ){
                    m_CachedTransform = this.transform;
                }
                return m_CachedTransform;
            }
        }

        private void Awake(){
            // The last Awake becomes the static instance; there is no lazy creation, so Instance
            // is null until a manager has awoken.
            m_Instance = this;
        }

        // Use this for initialization
        private void Start(){
            m_WheelComponent = gameObject.GetComponent<WheelComponent>();
            if( null != m_WheelComponent ){
                var heroCellComponent = m_WheelComponent.GetHeroCellComponentByCellIndex(0);
                if( null != heroCellComponent ){
                    var frameTransform = heroCellComponent.transform.Find("Frame");
                    if( null != frameTransform ){
                        var rectTransform = frameTransform.gameObject.GetComponent<RectTransform>();
                        // Half the diagonal of the frame rectangle, used as the slot's radius;
                        // atan of that over the distance from the wheel centre gives the
                        // half-angle. Example: a 100 by 100 frame has a half-diagonal of about
                        // 70.7, and at distance 200 that is atan(0.354), about 19.5 degrees.
                        var halfSideLength = Mathf.Sqrt( rectTransform.sizeDelta.x*rectTransform.sizeDelta.x + rectTransform.sizeDelta.y*rectTransform.sizeDelta.y ) * 0.5f;
                        var distance = (heroCellComponent.transform.localPosition - this.CachedTransform.localPosition).magnitude;
                        m_SlotHalfTheta = Mathf.Atan(halfSideLength / distance) * Mathf.Rad2Deg;
                    }
                }
            }

            // Sectors are created here in Start, so every method that uses m_SectorList needs
            // Start to have run.
            CreateSectors(true);
        }

        private void RemoveSectorsWhileSwitchingAttackingState(){}

        /// <summary>
        /// Valid slots run from 0 to NumberOfSlots minus 1, and a wheel component is required.
        /// </summary>
        private bool IsValidSlot(int slotIndex){
            return (slotIndex >= 0 && null != m_WheelComponent && slotIndex < m_WheelComponent.NumberOfSlots );
        }

        // Initialize the available sector list
        public void BeginSearchSector(){
            if( null == m_AvailableSectors ){
                m_AvailableSectors = new List<GameObject>(m_SectorList);
            } else {
                m_AvailableSectors.Clear();
                m_AvailableSectors.AddRange(m_SectorList);
            }
        }

        // Returns the result list
        public List<GameObject> EndSearchSector(bool preMarkAsUsed = false, CharacterComponent caster = null){
            if( preMarkAsUsed ){
                for( int i = 0; i < m_AvailableSectors.Count; i++ ){
                    PremarkAsUsed( m_AvailableSectors[i], caster );
                }
            }
            return m_AvailableSectors;
        }

        // This is to mark the sector as 'will be used'
        public void PremarkAsUsed(GameObject sector, CharacterComponent caster){
            // Sectors without a SectorComponent are ignored.
            if( null != sector ){
                var sectorComponent = sector.GetComponent<SectorComponent>();
                if( sectorComponent != null )
                    sectorComponent.PremarkSector(true, caster);
            }
        }

        // This is to mark the sector as no longer as 'will be used'
        public void UnmarkPremarkedSector(SectorComponent sectorComponent){
            if( null != sectorComponent ){
                sectorComponent.PremarkSector(false, null);
            }
        }

        // To check if any sector has been premarked
        public bool IsAnySectorPremarked(){
            // False when no sectors have been created.
            if( null != m_SectorList ){
                for( int i = 0; i < m_SectorList.Count; i++ ){
                    var sectorComponent = m_SectorList[i].GetComponent<SectorComponent>();
                    if( sectorComponent != null && sectorComponent.IsPremarked() ){
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gives -1 for null, for sectors not on the wheel, or before any sectors exist.
        /// </summary>
        public int ConvertSectorToSectorIndex(GameObject sectorObject){
            if( null != sectorObject && null != m_SectorList ){
                return m_SectorList.IndexOf(sectorObject);
            }
            return -1;
        }

        /// <summary>
        /// Returns null, not an empty list, for null or empty input; sectors not on the wheel map
        /// to -1.
        /// </summary>
        public List<int> ConvertSectorListToSectorIndexList(List<GameObject> sectorList){
            if( null != sectorList && sectorList.Count > 0 ){
                var result = new List<int>(sectorList.Count);
                foreach( var sector in sectorList ){
                    result.Add( m_SectorList.IndexOf(sector) );
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Resets the offset, randomising it when asked, then wraps the index. Example: with 8
        /// sectors, index 6 and offset 3 give slot 1. A negative index stays negative after the
        /// modulo and returns null.
        /// </summary>
        public GameObject GetSectorGameObjectByIndex(int index, bool isRandomSlotOffset = false){
            RandomSlotOffset(isRandomSlotOffset);
            int slotIndex = (index+m_RandomSlotOffset) % m_SectorList.Count;
            if( slotIndex >= 0 && slotIndex < m_SectorList.Count ){
                return m_SectorList[slotIndex];
            }
            return null;
        }

        /// <summary>
        /// Random.Range with ints excludes its maximum, so the offset lies in 0 to count minus 1.
        /// </summary>
        private void RandomSlotOffset(bool isRandom){
            m_RandomSlotOffset = 0; // Reset it to default state
            if( null != SectorTypeList ){
                if( isRandom ){
                    m_RandomSlotOffset = Random.Range(0, SectorTypeList.Count);
                }
            }
        }

        /// <summary>
        /// True when the rule's colour flags exclude the sector: NotRed excludes damage sectors and
        /// NotBlue excludes attack sectors. A sector without a SectorComponent is never excluded.
        /// </summary>
        private bool IsSectorBeingSelected(GameObject sector, SectorRules rule){
            if( null != sector ){
                var sectorComponent = sector.GetComponent<SectorComponent>();
                if( null != sectorComponent ){
                    if( ((rule & SectorRules.NotRed) > 0) && sectorComponent.IsDamage() ){
                        return true;
                    }
                    if( ((rule & SectorRules.NotBlue) > 0) && sectorComponent.IsAttack() ){
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Filters m_AvailableSectors by the rules and replaces its contents with at most
        /// numberOfSlots sectors; BeginSearchSector must have been called first.
        /// </summary>
        public void GetAvailableSectors(int numberOfSlots, SectorRules rule){
            bool isPickFront = ((rule & SectorRules.Front) > 0);
            bool isPickBack = ((rule & SectorRules.Back) > 0);
            bool isNearby = ((rule & SectorRules.Adjacency) > 0);
            // Isn't the same type
            if( isPickFront ^ isPickBack ){
                if( isPickFront ){
                    m_AvailableSectors.RemoveAll( (GameObject each) => { 
                        // Remove it if is SectorType.BACK 
                        return (SectorTypeList[m_SectorList.IndexOf(each)] == SectorType.BACK);
                    });
                } else {
                    m_AvailableSectors.RemoveAll( (GameObject each) => { 
                        // Remove it if is SectorType.FRONT 
                        return (SectorTypeList[m_SectorList.IndexOf(each)] == SectorType.FRONT);
                    });
                }
            }
            // Remove the sectors being selected
            m_AvailableSectors.RemoveAll( (GameObject each) => { 
                return IsSectorBeingSelected(each, rule);
            });

            // Adjacency path: grows a contiguous run from each starting sector and keeps one run
            // at random, preferring runs of the full requested size over shorter ones.
            if( isNearby ){
                List<GameObject> entries = null;
                // Must-Have Sector is the 1st priority
                if( (null != m_MustHaveSectors) && (m_MustHaveSectors.Count > 0) ) {
                    // Must-have sectors are copied and the list is cleared, so they serve as
                    // starting points only for this call; null placeholders are skipped in the
                    // loop below.
                    entries = new List<GameObject>(m_MustHaveSectors);
                    m_MustHaveSectors.Clear();
                } else if( null != m_AvailableSectors && m_AvailableSectors.Count > 0 ) {
                    // With no must-have sectors, every remaining available sector is tried as a
                    // start.
                    entries = m_AvailableSectors;
                }
                if ( entries != null ) {
                    List<List<GameObject> > adjecencyResult = new List<List<GameObject>>();
                    List<List<GameObject> > incompleteResult = new List<List<GameObject>>();
                    foreach( var sector in entries) {
                        if( null == sector ){
                            continue;
                        }

                        var result = new List<GameObject>(  );
                        CollectSectorResult( m_SectorList.IndexOf(sector), numberOfSlots, rule, ref result );
                        // A run comes out shorter than requested when blocked or already used
                        // neighbours stop the search on both sides.
                        if( result.Count != numberOfSlots) {
                            incompleteResult.Add(result);
                        } else {
                            adjecencyResult.Add(result);
                        }
                    }

                    if( adjecencyResult.Count > 0 ){
                        m_AvailableSectors = adjecencyResult[Random.Range(0, adjecencyResult.Count)];
                    } else if( incompleteResult.Count > 0 ){
                        m_AvailableSectors = incompleteResult[Random.Range(0, incompleteResult.Count)];
                    } else {
                        m_AvailableSectors = new List<GameObject>();
                    }
                } else {
                    m_AvailableSectors = new List<GameObject>();
                }
            } else { // Not Nearby
                // Non-adjacent path: must-have sectors come first, in their order, and then random
                // available sectors fill the remaining slots.
                if( (null != m_MustHaveSectors) && (m_MustHaveSectors.Count > 0) ){
                    // There shouldn't be duplicated
                    m_AvailableSectors.RemoveAll( (GameObject each) => { 
                        foreach( var sector in m_MustHaveSectors ){
                            if( sector == each ){
                                return true;
                            }
                        }
                        return false;
                    });
                }

                if( null == m_ResultSectors ){
                    m_ResultSectors = new List<GameObject>(numberOfSlots);
                } else {
                    m_ResultSectors.Clear();
                }

                var slots = m_ResultSectors;
                // Each pass takes the head of m_MustHaveSectors while it has entries, otherwise a
                // random available sector. Taken entries are removed, so must-have entries beyond
                // numberOfSlots stay queued for a later call. Once both lists are empty, the
                // remaining passes add nothing.
                for( int i = 0; i < numberOfSlots; i++ ){
                    List<GameObject> entries = null;
                    int entryIndex = 0;
                    if( (null != m_MustHaveSectors) && (m_MustHaveSectors.Count > 0) ){
                        entries = m_MustHaveSectors;
                    } else if( null != m_AvailableSectors && m_AvailableSectors.Count > 0 ){
                        entries = m_AvailableSectors;
                        entryIndex = Random.Range(0, entries.Count);
                    }

                    if( null != entries ){
                        slots.Add( entries[entryIndex] );
                        entries.RemoveAt( entryIndex );
                    }
                }
                // The picks replace the pool's contents in place, so the list object stays the
                // same.
                m_AvailableSectors.Clear();
                m_AvailableSectors.AddRange( slots );
            }
        }

        /// <summary>
        /// Grows a run outward from centerIndex: at each depth it tries centerIndex+depth, then
        /// centerIndex-depth. A side stops for good at the first sector that is rule-excluded, not
        /// in m_AvailableSectors, or already in the result because the two sides met around the
        /// ring. It recurses with depth+1 while a side is open and sectors are still needed.
        /// Example with 8 sectors, centre 2 and two sectors still needed: depth 1 adds 3, then 1.
        /// </summary>
        private void FindEmptySectors(int centerIndex, int depth, int remainCount, bool findRight, bool findLeft, SectorRules rules, ref List<GameObject> result){
            GameObject obj = null;
            if( findRight && remainCount > 0 ){
                if( ContainsEmptyAndValidSectors(centerIndex+depth, rules, out obj) ){
                    if( ! result.Contains(obj) ){
                        remainCount--;
                        result.Add(obj);
                    } else {
                        findRight = false;
                    }
                } else {
                    findRight = false;
                }
            }

            if( findLeft && remainCount > 0 ){
                if( ContainsEmptyAndValidSectors(centerIndex-depth, rules, out obj) ){
                    if( ! result.Contains(obj) ){
                        remainCount--;
                        result.Add(obj);
                    } else {
                        findLeft = false;
                    }
                } else {
                    findLeft = false;
                }
            }

            if( findRight || findLeft ){
                if( remainCount > 0 ){
                    FindEmptySectors(centerIndex, ++depth, remainCount, findRight, findLeft, rules, ref result);
                }
            }
        }

        private bool ContainsEmptyAndValidSectors(int index, SectorRules rules, out GameObject obj){
            // Wraps the index onto the ring. Adding the count first handles negative indices down
            // to minus the count, so -1 becomes the last sector.
            index = (index + m_SectorList.Count) % m_SectorList.Count;
            obj = m_SectorList[index];
            return (
                false == IsSectorBeingSelected(obj, rules) &&
                -1 != m_AvailableSectors.IndexOf(obj)
            );
        }

        /// <summary>
        /// Starts a run at index; here depth is the total run length wanted. The start sector is
        /// checked only against the rule flags, not against m_AvailableSectors, while its
        /// neighbours must pass both tests. A rule-excluded start gives an empty result.
        /// </summary>
        private void CollectSectorResult(int index, int depth, SectorRules rules, ref List<GameObject> result){
            if( index >= 0 && index < m_SectorList.Count ){
                var sector = m_SectorList[index];
                if( false == IsSectorBeingSelected(sector, rules)){
                    result.Add(sector);
                    --depth;
                    FindEmptySectors(index, 1, depth, true, true, rules, ref result);
                }
            }
        }

        /// <summary>
        /// Removes the sectors at the given list indices from the pool; each index must be within
        /// m_SectorList, or the list indexer throws.
        /// </summary>
        public void ExcludedSectors(List<int> specifiedIndices){
            if( null != specifiedIndices && specifiedIndices.Count > 0){
                m_AvailableSectors.RemoveAll( (GameObject each) => { 
                    foreach( var i in specifiedIndices ){
                        if( each == m_SectorList[i] ){
                            return true;
                        }
                    }
                    return false;
                }); 
            }
        }

        /// <summary>
        /// Builds m_MustHaveSectors from sector indices shifted by m_RandomSlotOffset, for use by
        /// the next GetAvailableSectors. With forceSelected, every sector is kept regardless of the
        /// rules; otherwise a rule-excluded sector becomes a null placeholder so that positions
        /// stay aligned.
        /// </summary>
        public void MustHaveSectors(List<int> specifiedIndices, SectorRules rules, bool forceSelected = false, bool isRandomRotate = false){
            m_RandomSlotOffset = 0;
            // Random rotation tries every offset and keeps those with the highest score, whatever
            // the variable names suggest. A score is the number of shifted indices whose sector is
            // not rule-excluded, plus a bonus.
            if( isRandomRotate && false == forceSelected ){
                // Calculate if there is sector being blocked by other heroes
                int lowestCost = 0;
                List<int> lowestCostOffset = new List<int>();
                for( int trialBase = 0; trialBase < m_SectorList.Count; trialBase++ ){
                    int newCost = 0;
                    foreach( int i in specifiedIndices ){
                        int index = (i + trialBase) % m_SectorList.Count;
                        var s = m_SectorList[index];
                        if( false == IsSectorBeingSelected(s, rules) ){
                            newCost++;
                            // The bonus applies when the wheel returns a hero cell rotate
                            // component for that slot index. After one bonus newCost is at least
                            // 21, so the guard lets the bonus apply at most once per trial.
                            // Example: for indices {0,1}, both free and one over such a cell, the
                            // score is 22, against 2 for a rotation with no such cell.
                            if( newCost < 20 && null != m_WheelComponent.GetHeroCellRotateComponentBySlotIndex(index)){ //20 is an arbitrary number
                                newCost += 20; 
                            }
                        }
                    }
                    // Equal scores collect in the tie list, from which one offset is drawn at
                    // random; if every trial scores 0, the offset stays 0.
                    if( newCost > lowestCost){
                        lowestCost = newCost;
                        lowestCostOffset.Clear();
                        lowestCostOffset.Add(trialBase);
                    } else if( newCost == lowestCost ){
                        lowestCostOffset.Add(trialBase); 
                    }
                }

                if( lowestCost > 0 && lowestCostOffset.Count > 0){
                    int i = Random.Range( 0, lowestCostOffset.Count );
                    m_RandomSlotOffset = lowestCostOffset[i];
                }
            }

            m_MustHaveSectors = new List<GameObject>();
            foreach( int i in specifiedIndices ){
                int slotIndex = (i+m_RandomSlotOffset) % m_SectorList.Count;
                var s = m_SectorList[slotIndex];

                if( false == IsSectorBeingSelected(s, rules) || forceSelected ){
                    m_MustHaveSectors.Add( s );
                } else {
                    m_MustHaveSectors.Add( null ); // Add a null item to represent currently cannot be selected as the Must-Have
                }
            }
        }

        /// <summary>
        /// Interrupts all skills on each sector whose enabled damage skill was cast by caster; a
        /// null caster does nothing.
        /// </summary>
        public void DisableDamageSkillSectorByCaster( GameObject caster ){
            if( null != caster ){
                for( int i = 0; i < m_SectorList.Count; i++ ){
                    var sectorSkillComponent = m_SectorList[i].GetComponent<SectorDamageSkillComponent>();
                    if( null != sectorSkillComponent && sectorSkillComponent.enabled && sectorSkillComponent.Caster == caster ){
                        DisableSectorSkills(m_SectorList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Interrupts the skills on all sectors, then interrupts the hero sector spawn manager.
        /// </summary>
        public void DisableAllSectorSkills(){
            for( int i = 0; i < m_SectorList.Count; i++){
                DisableSectorSkills(m_SectorList[i]);
            }

            HeroSectorSpawnManager.Instance.Interrupt();
        }

        /// <summary>
        /// Interrupts every SectorSkillComponent found on the sector.
        /// </summary>
        private void DisableSectorSkills(GameObject sector){
            var sectorSkillComponents = sector.GetComponents<SectorSkillComponent>();
            if( null != sectorSkillComponents ){
                for( int i = 0; i < sectorSkillComponents.Length; i++ ){
                    sectorSkillComponents[i].Interrupt();
                }
            }
        }

        /// <summary>
        /// Converts degrees into a percentage of a hero slot's width: an angle equal to
        /// m_SlotHalfTheta gives 50, and twice that angle gives 100. Example: with a half-angle of
        /// 20, 30 degrees gives 75.
        /// </summary>
        private float ComputeSlotPercentageAmount(float amount){
            return amount * 50 / m_SlotHalfTheta;
        }

        /// <summary>
        /// Walks to the following sectors one full sector region at a time, recording that sector's
        /// percentage, until the remainder fits in one sector, which gets the leftover. It reads
        /// the cached m_SectorRegionAngle directly, so it relies on the property having been read,
        /// as CreateSectors does. Example with 60-degree regions and a remainder of 75: the next
        /// sector gets the percentage for 60 and the one after it the percentage for 15.
        /// </summary>
        private void ProcessExceededRightSectorPart(int lastSector, ref List<SectorCollideInfo> result, float remainder){
            int index = (lastSector+1)%SectorTypeList.Count;
            if( remainder-m_SectorRegionAngle > 0 ){
                var each = new SectorCollideInfo();
                each.SectorIndex = index;
                each.Percentage = ComputeSlotPercentageAmount(m_SectorRegionAngle);
                result.Add( each );
                ProcessExceededRightSectorPart(index, ref result, remainder-m_SectorRegionAngle);
            } else {
                var each = new SectorCollideInfo();
                each.SectorIndex = index;
                each.Percentage = ComputeSlotPercentageAmount(remainder);
                result.Add( each );
            }
        }

        /// <summary>
        /// Same walk toward lower indices, wrapping from sector 0 to the last sector.
        /// </summary>
        private void ProcessExceededLeftSectorPart(int lastSector, ref List<SectorCollideInfo> result, float remainder){
            int index = (lastSector-1+SectorTypeList.Count)%SectorTypeList.Count;
            if( remainder-m_SectorRegionAngle > 0 ){
                var each = new SectorCollideInfo();
                each.SectorIndex = index;
                each.Percentage = ComputeSlotPercentageAmount(m_SectorRegionAngle);
                result.Add( each );
                ProcessExceededLeftSectorPart(index, ref result, remainder-m_SectorRegionAngle);
            } else {
                var each = new SectorCollideInfo();
                each.SectorIndex = index;
                each.Percentage = ComputeSlotPercentageAmount(remainder);
                result.Add( each );
            }
        }

        /// <summary>
        /// Rotating by 360 minus an angle equals rotating by its negative, so sectors are laid out
        /// in the direction opposite to positive rotation.
        /// </summary>
        private float InvertTheAngle(float original){
            return 360f - original;
        }

        /// <summary>
        /// Finds a child of SectorRootTransform by name, or creates an empty one there that keeps
        /// its local coordinates.
        /// </summary>
        private GameObject FindOrCreateNode(string name){
            var node = SectorRootTransform.Find(name);
            if( null == node ){
                var nodeObject = new GameObject(name);
                nodeObject.transform.SetParent(SectorRootTransform, false);
                return nodeObject;
            }
            return node.gameObject;
        }

        /// <summary>
        /// Creates the sectors.
        /// </summary>
        /// <param name="showDebugSector">If set to <c>true</c> show debug sector.</param>
        private void CreateSectors(bool showDebugSector = false){
            #region Create Sectors

            // Both SectorTextsRoot and SectorTemplate must be set; otherwise no sectors are made
            // and m_SectorList stays null.
            if( null != SectorTextsRoot && null != SectorTemplate) {
                int numberOfSectors = SectorTypeList.Count;
                m_SectorList = new List<GameObject>(numberOfSectors);
                for (int i = 0; i < numberOfSectors; i++) {
                    var obj = Instantiate(SectorTemplate);
                    // The name and SectorComponent.Index both match the list position, which the
                    // IndexOf-based lookups depend on.
                    obj.name = string.Format("sector-{0}", i );
                    var sectorComponent = obj.GetComponent<SectorComponent>();
                    if( null != sectorComponent ){
                        sectorComponent.Index = i;
                    }
                    // The rotation is applied about the world origin before parenting; SetParent
                    // with worldPositionStays false then keeps those values as local ones, so each
                    // sector sits rotated about the root. Example: with 6 types, sector 1 is
                    // rotated by 300 degrees.
                    obj.transform.RotateAround(Vector3.zero, Vector3.forward, InvertTheAngle(i*SectorRegionAngle));
                    obj.transform.SetParent( SectorRootTransform, false ); 
                    m_SectorList.Add(obj);
                }
            }
            #endregion
        }
    }
}
