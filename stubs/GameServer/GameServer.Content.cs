// Game-server stand-in: the content patch service (the manifest and packs the client downloads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using GalriVo.Inverse;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>
		/// The content class of each pack type, as ContentResource decodes a df.pb.
		/// </summary>
		static readonly Dictionary<int, Type> ContentClasses = new Dictionary<int, Type> {
			{ 1, typeof(ConfigContent) }, { 2, typeof(BasicSkillContent) }, { 4, typeof(LocalizationContent) },
			{ 5, typeof(StoreContent) }, { 6, typeof(WorldContent) }, { 22, typeof(CustomSkillContent) },
			{ 23, typeof(SceneContent) }, { 24, typeof(StageContent) }, { 25, typeof(HeroContent) },
			{ 26, typeof(HeroClassContent) }, { 27, typeof(EnemyContent) }, { 28, typeof(ItemContent) },
			{ 51, typeof(ImageContent) }, { 52, typeof(SoundContent) }, { 53, typeof(SpineContent) },
			{ 54, typeof(TextureAtlasContent) } };

		/// <summary>
		/// Image, sound, spine and atlas packs carry a blank asset bundle beside their data, named
		/// after the pack ({0} its id); an atlas pack's is texture, the name OpenGachaChestPage asks
		/// for, whose Texture2D of that name it reads.
		/// </summary>
		static readonly Dictionary<int, string> BundleNames = new Dictionary<int, string> {
			{ 51, "image{0}" }, { 52, "sound{0}" }, { 53, "spine{0}" }, { 54, "texture" } };

		Dictionary<string, byte[]> m_ContentFiles;

		/// <summary>
		/// The body answering the request, or null when the request is not for this service.
		/// GET Request.php?id=..&amp;type=..&amp;file=..: the file's raw bytes (id 0, type 0 is the
		/// manifest patch.pb); a file the content does not hold gives an empty body.
		/// </summary>
		byte[] AnswerContent(HttpListenerRequest request)
		{
			if (!request.Url.AbsolutePath.EndsWith("/Request.php"))
				return null;
			if (m_ContentFiles == null)
				m_ContentFiles = BuildContentFiles();
			byte[] body;
			string key = ContentHelper.GetResourceKey(int.Parse(request.QueryString["id"]), int.Parse(request.QueryString["type"]), request.QueryString["file"]);
			return m_ContentFiles.TryGetValue(key, out body) ? body : new byte[0];
		}

		/// <summary>
		/// The content set's records: each JSON file of the Content folder is an array of them.
		/// </summary>
		static IEnumerable<JObject> ContentRecords()
		{
			return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Content"), "*.json").OrderBy(f => f)
				.SelectMany(file => JArray.Parse(File.ReadAllText(file)).Cast<JObject>());
		}

		/// <summary>
		/// Builds every pack from the content records (a record's "links" naming the packs it brings
		/// along) and the manifest listing them.
		/// </summary>
		static Dictionary<string, byte[]> BuildContentFiles()
		{
			Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
			PatchInfo manifest = new PatchInfo { version = 1 };
			foreach (JObject record in ContentRecords())
			{
				int id = (int)record["baseContent"]["id"];
				int type = (int)record["baseContent"]["type"];
				PatchContent pack = new PatchContent { id = id, type = type, version = 1 };
				if (record["links"] != null)
					pack.links.AddRange(record["links"].ToObject<List<ContentDef>>());
				record.Remove("links");
				AddPackFile(files, manifest, pack, "df.pb", ContentHelper.EncodeContentToBytes(record.ToObject(ContentClasses[type])));
				if (BundleNames.ContainsKey(type))
					AddPackFile(files, manifest, pack, string.Format(BundleNames[type], id) + ".android.assetbundle", new byte[0]);
				manifest.contents.Add(pack);
			}
			files[ContentHelper.GetResourceKey(0, 0, "patch.pb")] = ContentHelper.EncodeContentToBytes(manifest);
			return files;
		}

		static void AddPackFile(Dictionary<string, byte[]> files, PatchInfo manifest, PatchContent pack, string name, byte[] bytes)
		{
			string md5 = ContentHelper.GetMD5(bytes);
			files[ContentHelper.GetResourceKey(pack.id, pack.type, name)] = bytes;
			pack.resources.Add(new PatchContent.PatchContentResource { resourceName = name, size = bytes.Length, md5 = md5 });
			manifest.patchResourceList.Add(new PatchInfo.PatchResource { contentID = pack.id, contentType = pack.type, resourceName = name, size = bytes.Length, md5 = md5 });
		}
	}
}
