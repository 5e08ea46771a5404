/*
 * Collects a visitor's in-app actions and posts them to a web service. Awake logs scene entry and
 * starts a GET that fills ip. Once ip is set and the shared ScenesPersistentData flag shows no
 * registered user, Update posts a registration whose reply sets the user ID and flips that flag.
 * From then on Update posts the joined ActionsLogs entries every ten seconds. Trigger contacts
 * with exhibits and information stands add entries, and quitting adds a run-time entry and sends
 * once more.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class UsageDataCollection : MonoBehaviour
{
    /// <summary>
    /// Stays null until GetIP succeeds; Update waits for it before registering, and it is posted
    /// with every log batch.
    /// </summary>
    private string ip;
    private string userAgent;
    private int userID;
    /// <summary>
    /// Seconds left until the next batch; it starts full, so the first timed send comes ten seconds
    /// after registration is seen.
    /// </summary>
    private float timer = defaultTimeToSendLogs;
    private bool saveAndExit = false;
    private const float defaultTimeToSendLogs = 10f; // in seconds
    private bool registerOnce = true;

    private void Start()
    {
    }

    private void Update()
    {
        // Once the IP is known, register the user if not registered yet
        if((ip != null) && !ScenesPersistentData.registeredUser && registerOnce)
        {
            Debug.Log("Go to register user");
            registerUser();
            // Cleared right after starting the coroutine, which spans several frames, so the
            // request is not started again each frame while ip is set and the flag is still false;
            // a failed registration is not retried here.
            registerOnce = false;
        }

        if (ScenesPersistentData.registeredUser)
        {
            timer -= Time.deltaTime;
            if(timer <= 0)
            {
                sendLogsPeriodically();
                timer = defaultTimeToSendLogs;
            }
        }
    }

    private void Awake()
    {
        ActionsLogs.keepLog("Entered VR application");
        getIP();
        // ScenesPersistentData is static, so a user registered in an earlier scene skips
        // registration and gets an immediate send of logs when this scene loads.
        if (!ScenesPersistentData.registeredUser)
        {
            enteredScene();
        }
        else
        {
            enteredScene();
            // Call it once here
            sendLogsPeriodically();
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Objects tagged Exhibit must carry a ContentAssignment, whose id goes into the entry with
        // the user's position and rotation.
        if(other.gameObject.tag == "Exhibit")
        {
            Debug.Log("Approached exhibit");
            ActionsLogs.keepLog("Description: Approached exhibit: " + other.gameObject.GetComponent<ContentAssignment>().id.ToString() + " - " + other.gameObject.name + " | User position: " + this.gameObject.transform.position.ToString() + ", rotation: " + this.gameObject.transform.rotation.ToString());
        }

        if (other.gameObject.tag == "InformationStand")
        {
            Debug.Log("Approached information stand");
            ActionsLogs.keepLog("Description: Approached information stand: " + other.gameObject.name + " | User position: " + this.gameObject.transform.position.ToString() + ", rotation: " + this.gameObject.transform.rotation.ToString());
        }
    }
    private void enteredScene()
    {
        Debug.Log("Entered scene: " + gameObject.scene.name);
        ActionsLogs.keepLog("Entered scene: " + gameObject.scene.name);
    }

    // Register user
    private void registerUser()
    {
        // Start coroutine to register the user, if is not registered still
        StartCoroutine(RegisterUserRequest("https://vr-museum.example/apps/services/register-user.php"));
    } 

    // Coroutine to get client's ip - mostly the personal router ip
    private void getIP()
    {
        StartCoroutine(GetIP("https://vr-museum.example/apps/services/get-client-ip.php"));
    }
    private IEnumerator GetIP(string uri)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
        {
            // Wait for finish
            yield return webRequest.SendWebRequest();

            // The last path segment of the uri serves only as a prefix for console messages.
            string[] pages = uri.Split('/');
            int page = pages.Length - 1;

            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(pages[page] + ": Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(pages[page] + ": HTTP Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.Success:
                    Debug.Log(pages[page] + ":\nReceived: " + webRequest.downloadHandler.text);
                    // The whole response body is kept as the ip; any error result leaves ip null,
                    // so registration never starts.
                    ip = webRequest.downloadHandler.text;
                    break;
            }
        }
    }

    // Coroutine to register user in case this is their first time in the application
    private IEnumerator RegisterUserRequest(string uri)
    {
        // Falls back to a fixed agent name when none was set.
        if(userAgent == null)
        {
            userAgent = "VR";
        }
        Dictionary<string, string> form = new Dictionary<string, string>();
        form.Add("IP", ip);
        form.Add("AGENT", userAgent);
        form.Add("LANGUAGE", (ScenesPersistentData.languageEN) ? "EN" : "GR");
        form.Add("URL", "Standalone VR Application");
        using (UnityWebRequest webRequest = UnityWebRequest.Post(uri, form))
        {
            // Wait for finish
            yield return webRequest.SendWebRequest();

            string[] pages = uri.Split('/');
            int page = pages.Length - 1;

            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(pages[page] + ": Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(pages[page] + ": HTTP Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.Success:
                    Debug.Log(pages[page] + ":\nReceived: " + webRequest.downloadHandler.text);
                    // Gather UID - express at least 4 numbers: VRxxxx
                    userID = int.Parse(webRequest.downloadHandler.text.Substring(4));
                    // The number after the first four characters of the reply becomes the ID sent
                    // with later batches; if that remainder is not an integer, int.Parse throws
                    // and the flag below is not set.
                    ActionsLogs.UID = userID;
                    // Setting the shared flag starts the timed sends in Update and skips
                    // registration in later scenes.
                    ScenesPersistentData.registeredUser = true;
                    break;
            }
        }
    }

    private void sendLogsPeriodically()
    {
        ArrayList logs = ActionsLogs.getLogs();
        string fullLog = "";
        for (int i = 0; i < logs.Count; i++)
        {
            fullLog += logs[i].ToString() + "\n";
        }
        // Batches over 10000 characters are cut to their first 9900 and marked, e.g. 12000
        // characters become 9900 plus the 29-character note, 9929 in all; an empty log is replaced
        // by a fixed sentence.
        if(fullLog.Length > 10000)
        {
            // 🡻Something has gone really wrong... 
            fullLog = fullLog.Remove(9900);
            fullLog += "-- Extra Long Log - data lost";
        }
        else if(fullLog.Length == 0)
        {
            fullLog = "No remarkable usage was logged.";
        }

        StartCoroutine(StoreLogToDBRequest(fullLog));
    }
    // Log all data
    private IEnumerator StoreLogToDBRequest(string log)
    {
        // The whole log is wrapped in double quotes before posting.
        log = "\"" + log + "\"";

        // Send given data to store them

        string uri = "https://vr-museum.example/apps/services/insert-logs.php";
        Dictionary<string, string> form = new Dictionary<string, string>();
        // ActionsLogs.UID is set by the registration reply.
        form.Add("ID", ActionsLogs.UID.ToString());
        form.Add("IP", ip);
        form.Add("LOGS", log);

        Debug.Log("Send POST data to be stored in DB");
        Debug.Log("ID: " + form["ID"]);
        Debug.Log("IP: " + form["IP"]);
        Debug.Log("LOGS: " + form["LOGS"]);
        using (UnityWebRequest webRequest = UnityWebRequest.Post(uri, form))
        {
            // Wait for finish
            yield return webRequest.SendWebRequest();

            string[] pages = uri.Split('/');
            int page = pages.Length - 1;

            // Outcomes are only written to the console; a failed batch is not resent.
            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(pages[page] + ": Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(pages[page] + ": HTTP Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.Success:
                    Debug.Log(pages[page] + ":\nReceived: " + webRequest.downloadHandler.text);
                    break;
            }
        }
    }

    private void OnApplicationQuit()
    {
        applicationTermination();
    }
    private void applicationTermination()
    {
        // Time.time gives seconds since the application started.
        ActionsLogs.keepLog("Application ending after " + Time.time.ToString() + " seconds");
        sendLogsPeriodically();
    }
}
