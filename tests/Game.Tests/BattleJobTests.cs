using System.Collections.Generic;
using System.Globalization;
using GalriVo.GameDesign.Skill;
using GalriVo.Inverse;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Battle rules run by the game's own components on the engine stand-in's frame loop.
    /// </summary>
    [Collection("FrameLoop")]
    public class BattleJobTests
    {
        /// <summary>A monster-side character with 100 max HP and 50 defence.</summary>
        class ArmouredCharacter : CharacterComponent
        {
            public override bool IsValid { get { return true; } }
            protected override int GetBaseMaxHP() { return 100; }
            protected override float GetMaxDefense() { return 50; }
        }

        static ArmouredCharacter CreateCharacter(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<ShieldPropertyComponent>();
            var character = go.AddComponent<ArmouredCharacter>();
            FrameLoop.RunFrame();
            go.GetComponent<HPPropertyComponent>().Initialize(100, 0, 100);
            return character;
        }

        static CustomSkillComponent CreateSkill(CharacterComponent caster, CustomSkillInfo info)
        {
            var skill = new GameObject("Skill").AddComponent<CustomSkillComponent>();
            skill.SetupSkill(caster, info);
            return skill;
        }

        static CustomSkillInfo.SkillConditionInfo Condition(int type, params string[] parameters)
        {
            var trigger = new CustomSkillContent.SkillTrigger { type = type };
            trigger.parameters.AddRange(parameters);
            return new CustomSkillInfo.SkillConditionInfo(trigger);
        }

        public BattleJobTests()
        {
            FrameLoop.Reset();
            GamePlaySettings.Instance.IsSetupWave = false;
            GamePlaySettings.Instance.IsGamePaused = false;
            GamePlaySettings.Instance.IsGemCDPaused = false;
            GamePlaySettings.Instance.IsTimeUp = false;
        }

        [Fact]
        public void DefenceCutsTheDamageAndTheShieldTakesWholeHits()
        {
            var target = CreateCharacter("Target");
            target.GetComponent<ShieldPropertyComponent>().AddShield(30, 0f, 0);

            // Defence 50 against max HP 100 lets sqrt(0.5) through: 40 becomes 12, all taken by
            // the shield, which keeps 18.
            Assert.Equal(0, ApplyDamage.Apply(null, target, false, 40));
            Assert.Equal(18, target.GetComponent<ShieldPropertyComponent>().CurrentAmount);
            // 100 becomes 30: the shield absorbs part of it, so HP is still untouched.
            Assert.Equal(0, ApplyDamage.Apply(null, target, false, 100));
            Assert.Equal(100, target.CurrentHP);
            // With the shield gone, 40 takes 12 HP.
            Assert.Equal(12, ApplyDamage.Apply(null, target, false, 40));
            Assert.Equal(88, target.CurrentHP);
        }

        [Fact]
        public void BuffTriggersOnItsIntervalAndEndsAfterItsTime()
        {
            var target = CreateCharacter("Target");
            var info = new CustomSkillInfo(null) { IsBuffDebuff = true, IsBuff = true };
            // Start: every 0.5 s. End: after 1.2 s.
            info.StartBuffDebuffCondition = Condition(2, "0.5", "false");
            info.EndBuffDebuffCondition = Condition((int)SkillBuffDebuffConditionType.End_Time, "1.2");
            var buff = CreateSkill(null, info).ApplyBuffDebuffOnCharacter(target, false);
            // a max HP bonus raises HP with the maximum
            var maxHP = new AddMaxHPProperty();
            maxHP.SetValue(50);
            ((CharacterBuffDebuffComponent)buff).AddProperty(maxHP, null, 0f);
            Assert.Equal(150, target.CurrentHP);

            FrameLoop.RunFrames(10);
            Assert.Equal(0, buff.TriggerCount);
            Assert.True(FrameLoop.RunUntil(() => buff.TriggerCount == 1, 10));
            Assert.True(FrameLoop.RunUntil(() => buff == null, 30));
            Assert.Null(target.GetComponent<CharacterBuffDebuffComponent>());
            Assert.InRange(Time.time, 1.2f, 1.4f);
            // and the ended buff takes HP back down to the old maximum
            Assert.Equal(100, target.CurrentHP);

            // A device whose culture writes "0,5" for a half (and "1.200" for 1200) reads the
            // content's "0.5" and "1.2" the same.
            CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try
            {
                float start = Time.time;
                buff = CreateSkill(null, info).ApplyBuffDebuffOnCharacter(target, false);
                Assert.True(FrameLoop.RunUntil(() => buff.TriggerCount == 1, 20));
                Assert.True(FrameLoop.RunUntil(() => buff == null, 30));
                Assert.InRange(Time.time - start, 1.15f, 1.4f);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ACopiedDurationEffectKeepsARecycleTimer()
        {
            var effect = new GameObject("Effect");
            effect.SetActive(false);
            var seed = effect.AddComponent<SeedEffectComponent>();
            seed.EffectTypeObject = SeedEffectComponent.EffectType.EFFECT_TYPE_DURATION;
            seed.Duration = 2f;
            effect.SetActive(true);

            // the copy's own seed replaces the timer it was copied with
            var copy = Object.Instantiate(effect);
            FrameLoop.RunFrame();
            Assert.Equal(2f, copy.GetComponent<RecyclableObjectComponent>().RecycleAfterGivenTime);
        }

        [Fact]
        public void AnEffectBoundToABoneKeepsItsOwnRotation()
        {
            // as MonsterComponent binds its casting effect: the bone is named right after AddComponent
            var spine = new GameObject("Monster", typeof(MeshRenderer)).AddComponent<SkeletonAnimation>();
            spine.skeleton.Bones.Add(new Bone { Data = new BoneData { Name = "SpearA2" }, WorldX = 3 });
            var effect = new GameObject("CastingEffect");
            effect.transform.eulerAngles = new Vector3(0, 0, 30);
            var binder = effect.AddComponent<SpineBoneBinderComponent>();
            binder.SpineObject = spine;
            binder.BindingBoneName = "SpearA2";
            FrameLoop.RunFrame();
            Assert.Equal(3f, effect.transform.position.x);
            Assert.Equal(30f, effect.transform.eulerAngles.z, 3);
        }

        [Fact]
        public void HeroHitsRaiseTheComboInTheHeroPhase()
        {
            new GameObject("MonsterTeam").AddComponent<MonsterTeamComponent>();
            new GameObject("Phase").AddComponent<PhaseManager>();
            var heroObject = new GameObject("Hero");
            var hero = heroObject.AddComponent<HeroComponent>();
            hero.SetupHero(new TeamInfo.MemberInfo(new HeroInfo()));
            var monster = CreateCharacter("Monster");

            // The hero's skill deals 40 with one basic skill.
            var data = new BasicSkillData(new CustomSkillContent(), new CustomSkillContent.BasicSkill(), new BasicSkillContent.BasicSkill { command = "BSDamage" });
            data.parameters.AddRange(new[] { "40", "false" });
            var skill = CreateSkill(hero, new CustomSkillInfo(null) { BasicSkillInfoList = new List<BasicSkillInfo> { new BasicSkillInfo(data) } });
            ComboManager.Instance.ResetCombo(false);

            skill.ApplyBasicSkills(monster);
            skill.ApplyBasicSkills(monster);
            Assert.Equal(2, ComboManager.Instance.CurrentComboCount);
            Assert.Equal(76, monster.CurrentHP);

            // A skill with no target type, as a kill trigger or a location attack casts it, runs
            // its basic skills with no target.
            data = new BasicSkillData(new CustomSkillContent(), new CustomSkillContent.BasicSkill(), new BasicSkillContent.BasicSkill { command = "BSSetBoolCondition" });
            data.parameters.AddRange(new[] { "TargetFree", "true" });
            CreateSkill(hero, new CustomSkillInfo(null) { BasicSkillInfoList = new List<BasicSkillInfo> { new BasicSkillInfo(data) } }).ApplyBasicSkills(null);
            Assert.True(SkillBoolConditionManager.GetCondition("TargetFree"));

            // A sector's attack command runs at the end of the frame and reports the hero.
            List<CharacterComponent> attackers = null;
            System.Action<List<CharacterComponent>> handler = list => attackers = list;
            ComboManager.HeroTriggerNormalAttackHandler += handler;
            ComboManager.Instance.AddTriggerCommand(hero, HeroComponent.TriggerableCommand.DirectAttack);
            FrameLoop.RunFrame();
            ComboManager.HeroTriggerNormalAttackHandler -= handler;
            Assert.Equal(new CharacterComponent[] { hero }, attackers);
        }

        /// <summary>
        /// A served level as the battle scene and its graph build it: the entry reply's level, the
        /// scene's team, phase and panel objects, the level with its control and timer, the active
        /// team's heroes, then the game builder. Each battle starts with no end flag left set.
        /// </summary>
        static LevelComponent Battle(string levelID)
        {
            LevelSystem.Instance.BuildCurrentLevel(WorldServerJobTests.Send(new RequestEnterLevel(levelID, 1f)).ReplyPacket<LevelInfoPacket>().Data);
            new GameObject("MonsterTeam").AddComponent<MonsterTeamComponent>();
            new GameObject("Phase").AddComponent<PhaseManager>();
            new GameObject("ScenePanel", typeof(RectTransform));
            new GameObject("MonsterPanel", typeof(RectTransform));
            Resources.Provide("Prefabs/GamePlay/MonsterUISet", ViewJobTests.View<MonsterComponent>(new GameObject("MonsterUISet", typeof(RectTransform))).gameObject);
            new GameObject("HeroTeam").AddComponent<HeroTeamComponent>().Initialized();
            foreach (TeamInfo.MemberInfo member in TeamSystem.Instance.GetActiveTeam().MemberList)
            {
                new GameObject("Hero").AddComponent<HeroComponent>().SetupHero(member);
            }
            LevelControlComponent control = ViewJobTests.View<LevelControlComponent>(new GameObject("LevelControl"));
            GameBuilderComponent builder = new GameObject("GameBuilder").AddComponent<GameBuilderComponent>();
            builder.LevelComponent = ViewJobTests.View<LevelComponent>(new GameObject("Level", typeof(RectTransform)), control);

            Assert.True(builder.BuildGame(0));
            Assert.False(GamePlaySettings.Instance.IsTimeUp);
            Assert.False(GamePlaySettings.IsExitingGamePlayScene);
            Assert.False(GamePlaySettings.Instance.IsGameOver);
            return builder.LevelComponent;
        }

        /// <summary>
        /// The served event level: MainEntry's config, the first wave's monsters from their prefab,
        /// the leader skill cast when the wave is ready, then a hero's normal attack from the wheel.
        /// Its timer runs out and the graph leaves; the next level, won, and the one after start
        /// as new battles.
        /// </summary>
        [Fact]
        public void ServedEventLevelSetsUpItsWaveCastsTheLeaderSkillAndAHeroHitsAMonster()
        {
            GameConfig.Instance.Initialize();
            WorldServerJobTests.NewPlayer();
            LevelComponent level = Battle("event_chapter-1");
            HeroComponent hero = Object.FindObjectOfType<HeroComponent>();

            Assert.True(level.SetupWave());
            Assert.Equal(2, MonsterTeamComponent.Current.MonsterList.Count);
            FrameLoop.RunFrame();
            // the player's first touch on the wheel, then the wave is ready
            GamePlaySettings.Instance.IsWaitPlayerFirstInput = false;
            level.WaveReady();

            hero.DirectAttack(1);
            FrameLoop.RunFrame();
            Assert.Contains(MonsterTeamComponent.Current.MonsterList, m => m.CurrentHP < m.MaxHP);

            // the level's timer runs out and the battle graph leaves through the episode page
            Assert.True(FrameLoop.RunUntil(() => GamePlaySettings.Instance.IsTimeUp, 6000));
            LevelControlComponent.OnShowEpisodePage();
            FrameLoop.RunFrame();
            // 1-1-1-1 won: the exit request, then the graph shows the result page
            Battle("1-1-1-1");
            WorldServerJobTests.Send(new RequestExitLevel("1-1-1-1-1", true, new[] { hero.GUID }, null));
            LevelControlComponent.ShowResultPage();
            FrameLoop.RunFrame();
            Battle("1-1-1-2");
        }
    }
}
