/*
 * Converts objects to and from JSON text with DataContractJsonSerializer; the authentication
 * cookie helpers use it for ticket user data.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace VelnoLia.Infrastructure {
  public class JSONHelper {
    public static string Serialize<T>(T obj) {
      // The contract comes from obj's runtime type, so obj must not be null, and a derived
      // instance is written with its own members.
      DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
      MemoryStream memoryStream = new MemoryStream();
      serializer.WriteObject(memoryStream, obj);
      string json = Encoding.UTF8.GetString(memoryStream.ToArray());
      memoryStream.Dispose();
      return json;
    }

    public static T Deserialize<T>(string json) {
      // T needs a public parameterless constructor; this instance only supplies the type and is
      // replaced by the deserialized one.
      T obj = System.Activator.CreateInstance<T>();
      MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(json));
      DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
      obj = (T) serializer.ReadObject(ms);
      ms.Close();
      ms.Dispose();
      return obj;
    }
  }
}
