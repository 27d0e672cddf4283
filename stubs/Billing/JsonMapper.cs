// Stand-in for the billing plug-in's bundled JSON reader: it hands on to the LitJson package.
namespace IABLitJson
{
	public static class JsonMapper
	{
		public static T ToObject<T>(string json)
		{
			return LitJson.JsonMapper.ToObject<T>(json);
		}
	}
}
