using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// The player's saved stats: MyGlobal is serialized and encrypted with Key into a file under
/// Application.persistentDataPath.
/// </summary>
public class Stats
{
    public byte[] Key;
    public GlobalStat MyGlobal = new GlobalStat();

    private string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "Stats.dat"); }
    }

    /// <summary>
    /// False when nothing is saved yet, and MyGlobal stays as it was.
    /// </summary>
    public bool LoadFromDisk()
    {
        if (!File.Exists(FilePath))
        {
            return false;
        }
        byte[] data = File.ReadAllBytes(FilePath);
        using (Aes aes = Aes.Create())
        {
            // The first 16 bytes are the IV the file was written with.
            byte[] plain = aes.CreateDecryptor(Key, data.Take(16).ToArray()).TransformFinalBlock(data, 16, data.Length - 16);
            MyGlobal = (GlobalStat)new BinaryFormatter().Deserialize(new MemoryStream(plain));
        }
        return true;
    }

    public void SaveToDisk()
    {
        MemoryStream plain = new MemoryStream();
        new BinaryFormatter().Serialize(plain, MyGlobal);
        using (Aes aes = Aes.Create())
        {
            byte[] data = aes.CreateEncryptor(Key, aes.IV).TransformFinalBlock(plain.ToArray(), 0, (int)plain.Length);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(FilePath, aes.IV.Concat(data).ToArray());
        }
    }
}
