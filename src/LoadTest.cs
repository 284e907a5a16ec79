/*
 * At startup, loads each configured id from a SaveData store and logs its content decoded as UTF-8
 * text.
 */
using UnityEngine;
using System.Text;

public class LoadTest : MonoBehaviour {
    public int[] Ids;

    void Start()
    {
        
        SaveData MySaveData = new SaveData();
        for (int i = 0; i < Ids.Length; i++)
        {
            SaveData1 tmp = MySaveData.Load("Abnabat", Ids[i], "Password", "LocalTable");
            Debug.Log(Ids[i] + "- " + Encoding.UTF8.GetString(tmp.SaveContent));
        }
    }


    #region Upadating
    void Update()
    {
    }
    #endregion
}
