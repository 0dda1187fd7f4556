/*
 * Fetches one named sheet from a web service as a JSON array and hands the parsed rows to
 * dataDestinationObject. Subclasses implement LoadData. A sheet's first request raises count, and
 * its success lowers it, so count reaches zero only when every started sheet has arrived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public abstract class DataConnector : MonoBehaviour
{
    public string webServiceUrl = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";
    public string spreadsheetId = string.Empty;
    private string password = string.Empty;
    public GameObject dataDestinationObject;
    private float maxWaitTime = 30.0f;

    public int count { get; set; }
    public JsonData[] ssObjects { get; set; }

    protected IEnumerator GetData(string sheetName, bool reload = false)
    {
        // Retries pass reload as true, so a sheet is counted once however many attempts it takes.
        if(reload == false)
            count += 1;

        yield return new WaitForSeconds(0.1f);

        string connectionString = webServiceUrl + "?" + "ssid=" + spreadsheetId + "&" + "sheet=" + sheetName + "&pass=" + password + "&action=GetData";
        WWW www = new WWW(connectionString);
        float elapsedTime = 0.0f;
        // Polls each frame and adds frame time. After maxWaitTime seconds it stops waiting and
        // falls through to the retry below.
        while(!www.isDone)
        {
            elapsedTime += Time.deltaTime;
            if(elapsedTime >= maxWaitTime)
            {
                Debug.LogError(sheetName + ":시간초과 오류");
                break;
            }
            yield return null;
        }

        if(!www.isDone || !string.IsNullOrEmpty(www.error))
        {
            Debug.Log(sheetName + ":웹사이트 읽기 오류 - " + elapsedTime.ToString() + "seconds: " + www.error);
            StartCoroutine(GetData(sheetName, true));
            yield break;
        }

        string response = www.text;

        // A password rejection ends the attempt with no retry and leaves count unchanged.
        if(response == "\"Incorrect Password.\"")
        {
            Debug.LogError("패스워드 오류");
            yield break;
        }

        try
        {
            ssObjects = JsonMapper.ToObject<JsonData[]>(response);
        }
        catch
        {
            Debug.Log(sheetName + ":json data 생성 오류");
            StartCoroutine(GetData(sheetName, true));
            yield break;
        }

        if(reload == true)
            Debug.Log("재완료:" + sheetName);
        else
            Debug.Log("완료:" + sheetName);

        count -= 1;
        // Dispatches by name: sheet "HeroLevelData" calls SetHeroLevelData on the destination's
        // components with the parsed rows.
        dataDestinationObject.SendMessage("Set" + sheetName, ssObjects);
    }

    public abstract void LoadData();
}
