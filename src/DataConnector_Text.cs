/*
 * Requests nine text tables through the inherited GetData coroutine and starts all of them at once
 * from LoadData.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DataConnector_Text : DataConnector
{
    private void Start()
    {
        Debug.Log("DataConnector_Text");
    }

    public override void LoadData()
    {
        // Each call passes false as GetData's second argument, which the data connector's calls
        // leave out.
        StartCoroutine(GetData("Loading_Kor", false));
        StartCoroutine(GetData("Global_Kor", false));
        StartCoroutine(GetData("SpeechData_Kor", false));
        StartCoroutine(GetData("MainSpeechData_Kor", false));
        StartCoroutine(GetData("HeroDialog_Kor", false));
        StartCoroutine(GetData("FriendDialog_Kor", false));
        StartCoroutine(GetData("BossDialog_Kor", false));
        StartCoroutine(GetData("EliteDialog_Kor", false));
        StartCoroutine(GetData("LanguageUI", false));
    }
}
