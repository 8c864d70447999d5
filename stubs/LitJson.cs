// Stand-in for LitJson (JSON library): JsonMapper.ToObject handed on to System.Text.Json: written from the calls the scripts make.
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static T ToObject<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_Options); }
    }
}
