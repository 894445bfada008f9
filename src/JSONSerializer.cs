/*
 * Wraps Json.NET's JsonConvert with default settings to turn objects into JSON text and back.
 */
using Newtonsoft.Json;

public class JSONSerializer
{
    public string Serialize(object data)
    {
        return JsonConvert.SerializeObject(data);
    }

    public T Deserialize<T>(string text)
    {
        return JsonConvert.DeserializeObject<T>(text);
    }
}
