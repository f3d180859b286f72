// Stand-in for LitJson's JsonMapper (the library is not part of this project), handing on to
// System.Text.Json. Like LitJson it maps public fields as well as properties.
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T ToObject<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}
