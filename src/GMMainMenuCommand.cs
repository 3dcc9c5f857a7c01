/*
 * Debug GM commands are exposed as public methods tagged with GmMethod and a command name; each
 * takes a string array of arguments. The component registers itself with GMTool on Start and
 * removes itself on OnDestroy, and it has GMTool draw the command UI from OnGUI. Most commands
 * parse their arguments with fallback defaults and build a RequestInGameGMCommand, which carries
 * an InGameGMCommand code cast to int and a "key=value;key=value" text payload. That request is
 * sent through ServerConnection.CreateServerConnectionUI; some success handlers start coroutines
 * that wait for TeamSystem or BagSystem to be ready before redrawing a page. The other commands
 * act only on the client: frame rate, quality, particles, audio volume and team size. A true
 * return means the command was accepted or sent, not that the server succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GalriVo.Inverse.Utility.Tools;
using GalriVo.Inverse.Utility.Attribute;

namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/GamePlay/GMMainMenuCommand")]
	public class GMMainMenuCommand : MonoBehaviour 
	{
		/// <summary>
		/// Each value is cast to int and sent as the request's command code, so renumbering a
		/// member changes what the server receives. PurchaseInfo is used by both ResetPurchaseInfo
		/// and UpdatePurchaseInfoTable, which differ only in their payload.
		/// </summary>
		enum InGameGMCommand
		{
			PlayerLevel = 1,
			SetStamina = 2,
			SetGold = 3,
			SetCrystal = 4,
			UnlockLevel = 5,
			Hero = 6,
			Equipment = 7,
			Player = 8,
			UpdateServerTable = 9,
			SendMail = 10,
			ResetAchievement = 11,
			PurchaseInfo = 12,
			GachaTicket = 13,
			ConsumptiveItem = 14,
			DailyBonus = 15,
			UpgradeEquipment = 16,
			FixedRandomValue = 17,
			UpdateDailyEventLevel = 18,
			PlayerCollection = 19,
			ResetAdvertisement = 20,
		};
		#region - UI Method -
		/// <summary>
		/// Registers this instance under its own type. OnDestroy removes the same type and instance
		/// pair, so the two calls must stay matched.
		/// </summary>
		void Start () 
		{
			GMTool.RegisterClass (typeof(GMMainMenuCommand), this);
		}
		
		void OnDestroy()
		{
			GMTool.UnRigisterClass (typeof(GMMainMenuCommand), this);
		}
		
		void Update () 
		{
		}

		/// <summary>
		/// Unity can call OnGUI several times per frame, once for each GUI event, so GMCommandUI
		/// runs at that rate as well.
		/// </summary>
		void OnGUI()
		{
			GMTool.GMCommandUI ();
		}
		#endregion

		#region - achivement -
		/// <summary>
		/// Arguments are type, unlock and reward, all optional. Type is lowercased and an empty
		/// type becomes "all"; the two flags fall back to false when missing or not parseable.
		/// Example: ["Daily","True"] sends "value=daily;unlock=True;reward=False", because
		/// string.Format writes bools as True and False.
		/// </summary>
		[GmMethod("ResetAchievement")]
		public bool GMResetAchievement(string[] parameters)
		{
			string type = "all";
			if (parameters.Length > 0)
			{
				type = parameters[0];
				type = type.ToLower ();
				if (type == string.Empty)
				type = "all";
			}
			
			bool unlockAchievement = false;
			if (parameters.Length > 1)
			{
				if(!bool.TryParse(parameters[1],out unlockAchievement))
					unlockAchievement = false;
			}

			bool getAnyReward = false;
			if (parameters.Length > 2)
			{
				if(!bool.TryParse(parameters[2],out getAnyReward))
					getAnyReward = false;
			}
			
			// The busy check runs after parsing and returns false without sending anything.
			// Parsing here never fails, so this is the only false result.
			if (ServerConnection.IsBusy)
				return false;
			
			// Handlers are attached only when a connection object comes back, and both handlers
			// are empty. The method returns true in either case, so true only means the request
			// was issued.
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.ResetAchievement,
			                                                                                            string.Format("value={0};unlock={1};reward={2}",
			              type, unlockAchievement, getAnyReward)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion

		#region - Token Gold Crystal -
		/// <summary>
		/// The value falls back to -1 when missing or not parseable, so the server receives
		/// "value=-1" in that case. Example: ["50"] sends "value=50".
		/// </summary>
		[GmMethod("SetStamina")]
		public bool GMSetStamina(string[] parameters)
		{
			int  val= -1;
			if (parameters.Length > 0)
			{
				// TryParse writes 0 to val when it fails, so the default has to be assigned again.
				if(!int.TryParse(parameters[0],out val))
					val = -1;
			}

			if (ServerConnection.IsBusy)
				return false;

			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.SetStamina,
							                                                                            string.Format("value={0}",
			              val)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		
		/// <summary>
		/// Parses as uint with a default of 1000. Negative text such as "-5" fails the uint parse
		/// and also falls back to 1000.
		/// </summary>
		[GmMethod("SetGold")]
		public bool GMSetGold(string[] parameters)
		{
			uint  val= 1000;
			if (parameters.Length > 0)
			{
				if(!uint.TryParse(parameters[0],out val))
					val = 1000;
			}
			
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.SetGold,
			                                                                                            string.Format("value={0}",
			              val)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		
		/// <summary>
		/// Uses the same uint parsing as SetGold, with a default of 100. Example: ["abc"] sends
		/// "value=100".
		/// </summary>
		[GmMethod("SetCrystal")]
		public bool GMSetCrystal(string[] parameters)
		{
			uint  val= 100;
			if (parameters.Length > 0)
			{
				if(!uint.TryParse(parameters[0],out val))
					val = 100;
			}
			
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.SetCrystal,
			                                                                                            string.Format("value={0}",
			              val)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion

		#region - GM UnlockLevel -
		/// <summary>
		/// Type is passed through as typed, without the lowercasing that ResetAchievement applies.
		/// The level stays 1 only when the second argument is missing. Because the TryParse result
		/// is ignored, unparseable text leaves level at 0. Example: ["all","x"] sends
		/// "value=all;unlockdiff=0".
		/// </summary>
		[GmMethod("UnlockLevel")]
		public bool GMSetUnlockLevel(string[] parameters)
		{
			string type = "all";
			if (parameters.Length > 0)
			{
				type = parameters[0];
			}
			
			int level = 1;
			if (parameters.Length > 1)
			{
				int.TryParse(parameters[1],out level);
			}
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.UnlockLevel,
			                                                                                            string.Format("value={0};unlockdiff={1}",
			              type, level)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
					// The reload runs only when the UICanvas/Content object exists in the loaded
					// scene. Otherwise the unlock is applied on the server with no client refresh.
					GameObject go = GameObject.Find("UICanvas/Content");
					if(go != null){
						// GMRelogin ignores its arguments, so passing null is accepted.
						GMRelogin(null);
					}
				};
			}
			return true;
		}


		[GmMethod("Relogin")]
		public bool GMRelogin(string[] parameters)
		{
			// The start page is stored on the relay instance before the scene load, so the value
			// is already in place when EntryScene starts. Reversing these two lines would change
			// which page is set at that point.
			SceneRelayStation.Instance.MainMenuObject.StartPageObject = SceneRelayStation.MainMenu.StartPage.START_PAGE_MAIN;
			SceneManager.LoadScene("EntryScene");
			return true;
		}
		#endregion

		#region - Hero -
		/// <summary>
		/// The first argument is a required action string. If an id is given it must parse as int,
		/// or the command returns false. Count and exp fall back to 0. Example: ["add","12"] sends
		/// "action=add;id=12;count=0;exp=0".
		/// </summary>
		[GmMethod("Hero")]
		public bool GMAddHero(string[] parameters)
		{
			if (parameters.Length <= 0)
				return false;
			
			string action = parameters[0];
			int id = 0;

			if (parameters.Length > 1)
			{
				if(!int.TryParse(parameters[1],out id))
					return false;
			}
			
			uint count = 0;
			if (parameters.Length > 2)
			{
				if(!uint.TryParse(parameters[2],out count))
					count = 0;
			}
			
			uint exp = 0;
			if (parameters.Length > 3)
			{
				if(!uint.TryParse(parameters[3],out exp))
					exp = 0;
			}
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.Hero,
			                                                                                            string.Format("action={0};id={1};count={2};exp={3}",
			              action, id, count, exp)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {

					// The coroutine runs on this component, so Unity stops it if this object is
					// destroyed or deactivated before the team page is redrawn.
					StartCoroutine(RepaintTeamNewUI());
				};
			}
			return true;
		}
		
		/// <summary>
		/// Polls TeamSystem.IsReady once per frame, then redraws the first TeamPage found, if there
		/// is one. There is no timeout, so the loop keeps running for as long as IsReady stays
		/// false and the component is alive.
		/// </summary>
		IEnumerator RepaintTeamNewUI()
		{
			while (!TeamSystem.Instance.IsReady)  
				yield return null;// 等待其他系统
			
			TeamPage team_ui_new = FindObjectOfType<TeamPage>();
			if(null != team_ui_new)
			{
				team_ui_new.RepaintUI();
			}
		}
		#endregion

		#region - Equipment -
		// GM 添加装备
		[GmMethod("AddEquipment")]
		public bool GMAddEquipment(string[] parameters)
		{
			// The command is registered as "AddEquipment" but sends the Equipment code. The first
			// argument is a required uint id; the level falls back to 1 when missing or not
			// parseable. Example: ["301"] sends "id=301;level=1".
			if (parameters.Length <= 0)
				return false;
			uint id = 0;
			if (parameters.Length > 0)
			{
				if(!uint.TryParse(parameters[0],out id))
					return false;
			}
			
			uint level = 1;
			if (parameters.Length > 1)
			{
				if(!uint.TryParse(parameters[1],out level))
					level = 1;
			}
		
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.Equipment,
			                                                                                            string.Format("id={0};level={1}",
			              id, level)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {

					StartCoroutine(RepaintEquipUI());
				};
			}
			return true;
		}

		// GM player
		[GmMethod("Player")]
		public bool GMPlayer(string[] parameters)
		{
			// The action is required. The value must parse as int if present, otherwise the
			// command returns false; a missing value is sent as 0.
			if (parameters.Length <= 0)
				return false;
			
			string action = parameters[0];
			int value = 0;
			
			if (parameters.Length > 1)
			{
				if(!int.TryParse(parameters[1],out value))
					return false;
			}
			
			
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.Player,
			                                                                                            string.Format("action={0};value={1}",
			              action, value)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion
	
		#region - Server Table -
		[GmMethod("UpdateServerTable")]
		public bool GMUpdateServerTable(string[] parameters)
		{
			
			// Takes no arguments and sends an empty payload; only the UpdateServerTable code
			// carries meaning.
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.UpdateServerTable,
			                                                                                            string.Empty),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion

		#region - Bag -
		[GmMethod("ExpandBag")]
		public bool GMExpandBag(string[] parameters)
		{
			if (ServerConnection.IsBusy)
				return false;
			
			// Ignores its arguments and uses a RequestBagExpand request instead of a GM command.
			// On success it waits for the bag before refreshing.
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestBagExpand(),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {

					StartCoroutine(RepaintEquipUI());
				};
			}
			
			
			return true;
		}
		#endregion

		#region - Mail -
		/// <summary>
		/// Positional arguments are title, description, gold, crystal and itemlist, and each is
		/// optional. Gold and crystal become 0 when missing or not parseable. Text arguments are
		/// placed into the payload exactly as typed. Example: ["Hi","Test","500"] sends
		/// "title=Hi;description=Test;gold=500;crystal=0;itemlist=".
		/// </summary>
		[GmMethod("SendMail")]
		public bool GMSendMail(string[] parameters)
		{
			string title = string.Empty;
			string description = string.Empty;
			int gold = 0;
			int crystal = 0;
			string itemlist = string.Empty;
			
			if(parameters.Length > 0){
				title = parameters[0];
			}
			
			if(parameters.Length > 1){
				description = parameters[1];
			}
			
			if(parameters.Length > 2){
				int.TryParse(parameters[2], out gold);
			}
			
			if(parameters.Length > 3){
				int.TryParse(parameters[3], out crystal);
			}
			
			if(parameters.Length > 4){
				itemlist = parameters[4];
			}
			
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.SendMail,
			                                                                                            string.Format("title={0};description={1};gold={2};crystal={3};itemlist={4}",
			              title, description, gold, crystal, itemlist)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {

					StartCoroutine(RepaintEquipUI());
				};
			}
			return true;
		}
		#endregion


		/// <summary>
		/// Waits until BagSystem.IsReady, then yields one more frame before looking up an
		/// EquipmentPage. The extra frame gives other scripts one update after the bag becomes
		/// ready.
		/// </summary>
		IEnumerator RepaintEquipUI()
		{
			while(!BagSystem.Instance.IsReady)  
        		yield return null;// 等待其他系统

			yield return null;

			EquipmentPage equip_ui = FindObjectOfType<EquipmentPage>();
			if(null != equip_ui)
			{
			}
		}

		#region - UIConfig -
		/// <summary>
		/// Acts only on the client and does not touch the server. Every team in TeamList gets the
		/// same maximum member count, which defaults to 4. When TeamList is null nothing changes,
		/// but the command still returns true.
		/// </summary>
		[GmMethod("SetMemberCount")]
		public bool GMSetMemberCount(string[] parameters)
		{
			if (TeamSystem.Instance.TeamList != null)
			{
				int val = 4;
				if (parameters.Length > 0)
				{
					if(!int.TryParse(parameters[0],out val))
						val = 4;
				}
				
				for (int i = 0; i < TeamSystem.Instance.TeamList.Count; i++)
				{
					TeamSystem.Instance.TeamList[i].TeamMemberMaxCount = val;
				}
			}
			
			return true;
		}
		#endregion
		#region - FPS -
		/// <summary>
		/// Nothing happens unless the first argument parses as int. A parsed value sets
		/// Application.targetFrameRate, is passed to the ShowFPS component, and is saved under the
		/// "FPS" PlayerPrefs key, with Save writing it to storage right away. The command returns
		/// true even when nothing was applied.
		/// </summary>
		[GmMethod("SetFPS")]
		public bool GMSetFPS(string[] parameters)
		{
			if (parameters.Length > 0) 
			{
				int val = 60;
				if(int.TryParse(parameters[0],out val))
				{
					Application.targetFrameRate = val;
					
					FindObjectOfType<ShowFPS>().SetFPS = val;
					
					PlayerPrefs.SetInt ("FPS", val);
					PlayerPrefs.Save ();
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Returns false when the argument is missing or is not "true" or "false". bool.TryParse
		/// ignores case, so "TRUE" is accepted.
		/// </summary>
		[GmMethod("ShowFps")]
		public bool GMShowFPS(string[] parameters)
		{
			if (parameters.Length > 0) 
			{
				bool show = false;
				if(!bool.TryParse(parameters[0], out show))
					return false;
				
				FindObjectOfType<ShowFPS>().ShowFps = show;
				return true;
			}
			return false;
		}
		#endregion
		#region - Quality -
		[GmMethod("SetQuality")]
		public bool GMSetQuality(string[] parameters)
		{
			if (parameters.Length > 0) 
			{
				int val = 5;
				if(int.TryParse (parameters[0] ,out val))
				{
					// The true argument lets Unity apply the expensive quality changes at once,
					// such as anti-aliasing. The level is the quality index from the project's
					// quality list, and nothing is changed unless the argument parses.
					QualitySettings.SetQualityLevel(val, true);
				}
			}
			return true;
		}
		#endregion
		#region - GmethodTutorialgacha -
		[GmMethod("ShowTutorialGacha")]
		public bool GMShowTutorialGacha(string[] parameters)
		{
			// Ignores its arguments and flips the tutorial gacha display on the first
			// GachaAreaItem found. With no such object the command does nothing and still returns
			// true.
			GachaAreaItem area = FindObjectOfType<GachaAreaItem>();
			if (area != null)
			{
				bool show = area.IsShowTutorialGacha;
				area.ShowTutorialGacha(!show);
			}
			return true;
		}
		#endregion
		#region - Particle -
		/// <summary>
		/// A value above 0 shows particles, and 0 or a negative value hides them. Example: "0"
		/// hides them and "1" shows them. A non-numeric argument returns false, while a missing
		/// argument returns true and changes nothing.
		/// </summary>
		[GmMethod("ShowParticles")]
		public bool GMShowParticles(string[] parameters)
		{
			if (parameters != null && parameters.Length > 0) 
			{
				int val = -1;
				if(!int.TryParse (parameters[0], out val))
				{
					return false;
				}
				bool visible = (val > 0) ? true : false;
				var allPs = FindObjectsOfType<ParticleSystem>();
				if(allPs != null)
				{
					for(int i = 0; i < allPs.Length; ++i)
					{
						// When hiding, Clear removes the particles already alive; turning off
						// emission alone would leave them on screen until they expire.
						if (!visible)
							allPs[i].Clear();

						// The emission module is a struct, but Unity forwards the property set on
						// this copy to the particle system, so no write-back is needed.
						var emission  = allPs[i].emission;
						emission.enabled = visible;
					}
				}
			}
			return true;
		}
		#endregion

		#region - Purchase Info -
		[GmMethod("ResetPurchaseInfo")]
		public bool GMResetPurchaseInfo(string[] parameters)
		{
			bool resetOnServer = false;
			bool resetOnClient = false;

			if(parameters.Length < 1 || string.IsNullOrEmpty (parameters[0]))
				return false;

			// The argument is matched case-insensitively against server, client and all. Any other
			// word leaves both flags false, and the command returns true without doing anything.
			string arg = parameters[0].ToLowerInvariant();

			if(arg == "server")
			{
				resetOnServer = true;
			}
			else if(arg == "client")
			{
				resetOnClient = true;
			}
			else if(arg == "all")
			{
				resetOnServer = resetOnClient = true;
			}

			if(resetOnServer)
			{
				if(ServerConnection.IsBusy)
					return false;

				ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand((int)InGameGMCommand.PurchaseInfo, "reset=true"), null, true);
				if (sc != null)
				{
					sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
					};
					
					sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
						// Marking the store items dirty after a server reset lets StoreSystem know
						// that its store data is out of date.
						StoreSystem.Instance.IsStoreItemsDirty = true;
					};
				}
			}
			if(resetOnClient)
			{
			}
			return true;
		}
		
		[GmMethod("UpdatePurchaseInfoTable")]
		public bool GMUpdatePurchaseInfoTable(string[] parameters)
		{
			if (ServerConnection.IsBusy)
				return false;
			
			// The payload is "updatetable=True"; the server tells this apart from the reset
			// request by its key, because both use the PurchaseInfo code.
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.PurchaseInfo,
			                                                                                            string.Format("updatetable={0}",
			              true)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion

		#region - Gacha Ticket -
		[GmMethod("GachaTicket")]
		public bool GMAddGachaTicket(string[] parameters)
		{
			// Needs at least two arguments, id and qty, and both must parse as int or the command
			// returns false. Example: ["5","3"] sends "id=5;qty=3".
			if (parameters.Length < 2)
				return false;
			
			int id = -1;
			if (parameters.Length > 0)
			{
				if(!int.TryParse(parameters[0],out id))
					return false;
			}
			int qty = -1;
			if (parameters.Length > 0)
			{
				if(!int.TryParse(parameters[1],out qty))
					return false;
			}
			
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.GachaTicket,
			                                                                                            string.Format("id={0};qty={1}",
			              id, qty)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion

		#region - Consumptive Item -
		[GmMethod("AddConsumptiveItem")]
		public bool GMAddConsumptiveItem(string[] parameters)
		{
			//AddConsumptiveItem 1024 17 12345
			if (parameters.Length < 3)
				return false;
			
			// All three values are required ints in the order id, type, qty, and any parse failure
			// returns false. With the usage above, the payload is "id=1024;type=17;qty=12345".
			int id = -1;
			if (parameters.Length > 0)
			{
				if(!int.TryParse(parameters[0],out id))
					return false;
			}
			int type = 0;
			if (parameters.Length > 0)
			{
				if(!int.TryParse(parameters[1],out type))
					return false;
			}

			int qty = 0;
			if (parameters.Length > 0)
			{
				if(!int.TryParse(parameters[2],out qty))
					return false;
			}
			
			if (ServerConnection.IsBusy)
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.ConsumptiveItem,
			                                                                                            string.Format("id={0};type={1};qty={2}",
			              id, type, qty)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion


		#region - DailyBonus -
		[GmMethod("DailyBonus")]
		public bool GMDailyBonus(string[] parameters)
		{
			if (parameters.Length < 1) 
				return false;
			
			int count = 0;
			int index = 0;
			// Actions are lowercased and can be given by name or by number, and the matched text
			// is sent exactly as typed, so "2" goes out as "action=2". Count and index stay 0
			// unless their own action supplies a parseable second argument. Unknown actions return
			// false.
			string action = parameters[0].ToLower ();
			switch (action) 
			{
			case "0":
			case "claim":
				break;
			case "1":
			case "resetinfo":
				break;
			case "2":
			case "setchestcount":
				if(parameters.Length > 1)
				{
					if(!int.TryParse (parameters[1],out count)) 
						return false;
				}
				break;
			case "3":
			case "settableindex":
				if(parameters.Length > 1)
				{
					if(!int.TryParse (parameters[1],out index)) 
						return false;
				}
				break;
			default:
				return false;
			}
			
			// Unlike most server commands here, this one sends without checking
			// ServerConnection.IsBusy first.
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.DailyBonus,
			                                                                                            string.Format("action={0};count={1};index={2}",action,count,index)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			
			return true;
		}
		#endregion

		#region - FixedRandomValue -

		[GmMethod("FixedRandomValue")]
		public bool GMFixedRandomValue(string[] parameters)
		{
			// A single int is required; a missing or unparseable argument returns false. This
			// command also sends without checking IsBusy.
			if (parameters.Length < 1) 
				return false;
			
			int value = 0;
			if(!int.TryParse (parameters[0],out value)) 
				return false;
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.FixedRandomValue,
			                                                                                            string.Format("value={0}",value)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion

		#region - Update Daily Event Level -
		[GmMethod("UpdateDailyEventLevel")]
		public bool GMUpdateDailyEventLevel(string[] parameters)
		{
			
			// The reset flag falls back to false when missing or not parseable, giving
			// "reset=False". No busy check is made before sending.
			bool reset = false;
			if (parameters.Length > 0) 
			{
				if(!bool.TryParse (parameters[0],out reset))
					reset = false;
			}

			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.UpdateDailyEventLevel,
			                                                                                            string.Format("reset={0}",
			              reset)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion
		
		#region - PlayerCollection -
		[GmMethod("PlayerCollection")]
		public bool GMPlayerCollection(string[] parameters)
		{
			
			bool reset = false;
			bool update = false;
			if (parameters.Length > 0) 
			{
				// The match is case-sensitive and exact. "Reset" or any other text sends
				// "reset=False;update=False".
				if(parameters[0] == "reset")
					reset = true;
				else if(parameters[0] == "update")
					update = true;
				
			}
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.PlayerCollection,
			                                                                                            string.Format("reset={0};update={1}",
			              reset, update)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion


		#region - Reset Advertisement -
		[GmMethod("ResetAdvertisement")]
		public bool GMResetAdvertisement(string[] parameters)
		{
			
			int count = 0;
			string placeMentId = string.Empty;
			if (parameters.Length > 0) 
			{
				placeMentId = parameters[0];
				// The two-character text "" is turned into an empty placement id, which gives a
				// way to type an empty id. The count becomes 0 when missing or not parseable.
				if(placeMentId == "\"\"")
					placeMentId = string.Empty;
				
			}
			if (parameters.Length > 1) 
			{
				int.TryParse (parameters[1],out count);
				
			}
			
			ServerConnection sc = ServerConnection.CreateServerConnectionUI(new RequestInGameGMCommand ((int)InGameGMCommand.ResetAdvertisement,
			                                                                                            string.Format("placementid={0};count={1}",placeMentId, count)),null,true);
			if (sc != null)
			{
				sc.ConnectionFailedHandler = delegate (int erroID, string erroMessage) {
				};
				
				sc.ConnectionSucceededHandler = delegate (ServerRepliedPacketGroup packetGroup) {
				};
			}
			return true;
		}
		#endregion

		#region - audio volume -
		[GmMethod("SetMusicVolume")]
		public bool GMSetMusicVolume(string[] parameters)
		{
			if (parameters != null && parameters.Length > 0) 
			{
				int volume = 0;
				if(int.TryParse(parameters[0], out volume))
				{
					// The argument is a percentage that is scaled and clamped into 0 to 1.
					// Example: 50 gives 0.5, 150 gives 1, and -10 gives 0. A missing or
					// non-numeric argument returns false.
					AudioManager.Instance.MusicVolume = Mathf.Clamp(volume / 100f, 0f, 1f);
					return true;
				}
			}
			return false;
		}

		[GmMethod("SetSFXVolume")]
		public bool GMSetSFXVolume(string[] parameters)
		{
			if (parameters != null && parameters.Length > 0) 
			{
				int volume = 0;
				if(int.TryParse(parameters[0], out volume))
				{
					// Uses the same percentage scaling and clamping as the music volume, but
					// applies it to the sound effects volume.
					AudioManager.Instance.SfxVolume = Mathf.Clamp(volume / 100f, 0f, 1f);
					return true;
				}
			}
			return false;
		}
		#endregion

		#region - claim bonus -

		[GmMethod("ClaimBonus")]
		public bool GMClaimBonus(string[] parameters)
		{
			// Returns true as soon as the claim has been requested; the result only arrives later
			// through the callback. The callback opens a reward message box, then fills its
			// StoreItemsContentView with the claimed rewards.
			BonusSystem.Instance.ClaimBonus((schema) => {
				
				// 获得

				UIUtility.ShowOKPage("id_purchase_successful_title", string.Empty,
				"StoreItemsContent",
				null, 
				MessageBoxComponent.MessageAlertType.MESSAGE_BOX_ALERT_REWARD, 
				(messageBoxComponent) => {					
				if(messageBoxComponent != null)
				{
				// The larger frame is set before the content is filled, and the content view is
				// reached through the message box's content object.
				messageBoxComponent.SetFrameType(MessageBoxComponent.FrameType.FRAME_TYPE_LARGER);
			
				GameObject contentGameObject = messageBoxComponent.GetContentGameObject();
				if(contentGameObject != null)
				{
					StoreItemsContentView storeItemsContentView = contentGameObject.GetComponent<StoreItemsContentView>();
					if(storeItemsContentView != null)
					{
						// One list gathers rewards across all groups and entries. Init runs again
						// after each reward entry with the list so far, so the last call carries
						// every reward.
						List<RewardItem> itemList = new List<RewardItem>();
						for(int i = 0; i < schema.RewardGroupList.Count; i++)
						{
							BonusRewardGroupSchema rewardGroup = schema.RewardGroupList[i];
							for(int j = 0; j < rewardGroup.RewardList.Count; j++)
							{
								RewardSchema r = rewardGroup.RewardList[j];
								// Crystal and gold amounts are cast to int, and each reward kind
								// gets its own fixed type code in the RewardItem.
								if(r.Crystal > 0)
								{
									RewardItem crystal = new RewardItem();
									crystal.type = 3;
									crystal.qty = (int)r.Crystal;
									
									itemList.Add(crystal);
								}
								if(r.Gold > 0)
								{
									RewardItem gold = new RewardItem();
									gold.type = 6;
									gold.qty = (int)r.Gold;
									
									itemList.Add(gold);
								}
								
								if(r.GachaTickets.Count > 0)
								{
									for(int m = 0; m < r.GachaTickets.Count; m++)
									{
										GachaTicketSchema gachaTicketSchema = r.GachaTickets[m];
										
										RewardItem gachaTicket = new RewardItem();
										gachaTicket.type = 4;
										gachaTicket.id = gachaTicketSchema.ID;
										gachaTicket.qty = gachaTicketSchema.Qty;
										
										itemList.Add(gachaTicket);
									}
								}
								
								if(r.ConsumptiveItems.Count > 0)
								{
									for(int m = 0; m < r.ConsumptiveItems.Count; m++)
									{
										ReplyConsumptiveItemSchema consumptiveItemSchema = r.ConsumptiveItems[m];
										
										RewardItem consumptiveItem = new RewardItem();
										// Consumptive items keep the type, id and quantity that
										// the server sent.
										consumptiveItem.type = consumptiveItemSchema.Type;
										consumptiveItem.id = consumptiveItemSchema.ID;
										consumptiveItem.qty = consumptiveItemSchema.Qty;
										
										itemList.Add(consumptiveItem);
									}
								}
								if(r.RewardList.Count > 0)
								{
									for(int m = 0; m < r.RewardList.Count; m++)
									{
										BagItemSchema bagItemSchema = r.RewardList[m];
										
										RewardItem itemReward = new RewardItem();
										// For bag items the reward type comes from StoreSystem's
										// mapping of the bag item type, and the id and count are
										// cast to int.
										itemReward.type = StoreSystem.Instance.GetRewardTypeFromContentType(bagItemSchema.ItemType);
										itemReward.id = (int)bagItemSchema.ItemID;
										itemReward.qty = (int)bagItemSchema.Count;
										
										itemList.Add(itemReward);
									}
								}
								if(itemList.Count > 0)
									storeItemsContentView.Init(itemList, false);
							}
						}
					}
				}
				}
				}, "id_ok");
			});
			
			return true;
		}
		
		#endregion

	}
}
