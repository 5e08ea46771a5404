/*
 * Sends one fixed search to the Europeana search API when the scene starts, then turns the reply
 * text into EuropeanaItem objects by plain string matching rather than a JSON parser. Start builds
 * and sends the request held in the shared fields. Update polls that request each frame; once it
 * finishes, Update logs the headers and byte count, calls parseResponse and disposes the request.
 * For each item link found, parseResponse calls getEdmIsShownBy, which sends a second request and
 * waits for it, so parsing ends only after all per-item requests have returned.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

using System;

using Assets.Scripts.Libraries.MyEuropeanaLibrary;

public class Europeana_test_v01 : MonoBehaviour {

    // Step 1: Access the Europeana API
    UnityWebRequest europeanaRequest;
    /// <summary>
    /// Shared between Start, which sends the request, and Update, which polls it for completion.
    /// </summary>
    UnityWebRequestAsyncOperation europeanaResponse;
    /// <summary>
    /// Set once the finished response has been handled, so Update handles it only a single time.
    /// </summary>
    bool responseStatus;
    bool readyToPlacePaintings;

    string apiKeyParameter;

    // Use this for initialization
    void Start ()
    {
        readyToPlacePaintings = false;

        apiKeyParameter = "&wskey=YOUR_API_KEY";
        // Search paintings https://www.europeana.eu/api/v2/search.json?query=painting&media=true&edmType=image&edmObject=%22%22*&reusability=open&wskey=YOUR_API_KEY
        // Europeana API URL Search
        string europeana_api_search = "https://www.europeana.eu/api/v2/search.json?query=";

        // Europeana API URL Search Parameters
        string media = "&media=true";
        string type = "&edmType=image"; // &edmType=“3D“ or &edmType=IMAGE or &edmType=TEXT - Only one of the above at a time.

        string edmObject = "&edmObject=''";

        Debug.Log("Europeana API Test");
        
        responseStatus = false;

        // Create HTTP Request
        europeanaRequest = new UnityWebRequest();

        string[] europeanaSearch = new string[10];
        europeanaSearch[0] = "mona lisa";
        europeanaSearch[1] = "3D & church";
        europeanaSearch[2] = "'3D & church'";
        europeanaSearch[3] = "2048714/object_HA_1614";
        europeanaSearch[4] = "91666/SMVK_EM_arkiv_1880709";
        europeanaSearch[5] = "2020601/contributions_8825_attachments_87074";
        europeanaSearch[6] = "paintings";

        // Only the query at index 6 is used. The URL is the base search address, then that term,
        // then the media, type, edmObject and key parameters, in that order. The term is appended
        // as is, so it must already be valid in a URL.
        europeanaRequest.url = europeana_api_search + europeanaSearch[6] + media + type + edmObject + apiKeyParameter;

        Debug.Log("Requested URL: " + europeanaRequest.url);

        europeanaRequest.method = "GET";
        // Together with the next three settings: no Expect: 100-continue header, no chunked
        // upload, redirects not followed, and a 60-second timeout.
        europeanaRequest.useHttpContinue = false;
        europeanaRequest.chunkedTransfer = false;
        europeanaRequest.redirectLimit = 0;
        europeanaRequest.timeout = 60;

        // Receive HTTP Response from Server
        europeanaRequest.downloadHandler = new DownloadHandlerBuffer();

        // Send HTTP Request
        europeanaResponse = europeanaRequest.SendWebRequest();       
    }


    // Update is called once per frame
    void Update ()
    {
        // Polls every frame until the request completes; after that the flag skips all further
        // work.
        if (responseStatus == false)
        {
            if (europeanaResponse.isDone)
            {
                responseStatus = true;

                Dictionary<string ,string> responseHeader = europeanaRequest.GetResponseHeaders();
                // The empty-dictionary fallback covers a null header map, so the loop then runs
                // zero times.
                foreach(KeyValuePair<string,string> header in responseHeader ?? new Dictionary<string, string>())
                {
                    Debug.Log("Key: " + header.Key +", value: "+ header.Value);
                }

                Debug.Log("Number of downloaded bytes: " + europeanaRequest.downloadedBytes.ToString());

                // Parsing runs only when the download handler reports that it has finished;
                // otherwise only the HTTP status code is logged.
                if (europeanaRequest.downloadHandler.isDone)
                {
                    parseResponse();
                }
                else
                {
                    Debug.Log("Server response: " + europeanaRequest.responseCode.ToString());
                }
                // Disposed only after parsing, because parseResponse reads its text from this same
                // request.
                europeanaRequest.Dispose();
            }
        }
    }

    /*
     * Parse the response text from the response of the WebRequest. 
     */
    bool parseResponse()
    {
        String result = europeanaRequest.downloadHandler.text;


        Debug.Log("========================");
        Debug.Log("Download handler: " + europeanaRequest.downloadHandler.text);


        List<EuropeanaItem> europeanaItems = new List<EuropeanaItem>();

        // Lookahead split: each piece begins at an "id": key, which stays in that piece. The first
        // piece holds whatever comes before the first id.
        string[] europeanaResult = Regex.Split(result, @"(?=\""id\"":)"); // Split response into individual europeana entries



        for (int i = 0; i < europeanaResult.Length; i++)
        {
            string[] europeanaEntries = new string[0];
            // Pieces without an id key, such as the leading part of the reply, produce no item.
            if (europeanaResult[i].Contains("\"id\""))
            {
                EuropeanaItem europeanaItem = new EuropeanaItem();
                // Added before its fields are set; the setters below write to the last list entry,
                // which is this item.
                europeanaItems.Add(europeanaItem);

                // Splits at the end of an array followed by a new key, so the text after
                // ],"title":[ … starts with title":[".
                europeanaEntries = europeanaResult[i].Split(new string[] { "],\"" }, StringSplitOptions.RemoveEmptyEntries); // Split the individual europeana entities into their subparts

                for (int j = 0; j < europeanaEntries.Length; j++)
                {

                    if (europeanaEntries[j].StartsWith("\"id\""))
                    {
                        // Example: "id":"/123/abc","score":1 becomes 123/abc. The entry is
                        // overwritten with this value, so the title and link checks later in this
                        // pass test the extracted id instead.
                        europeanaEntries[j] = europeanaEntries[j].Replace("\"id\":\"/", "").Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setID(europeanaEntries[j]);

                    }

                    if (europeanaEntries[j].StartsWith("title\":[\""))
                    {
                        // Example: title":["Sunflowers","Other" gives Sunflowers. With a single
                        // title, the entry ends in a quote, which TrimEnd removes.
                        europeanaEntries[j] = europeanaEntries[j].Replace("title\":[\"", "").Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0].TrimEnd('\"');
                        europeanaItems[europeanaItems.Count - 1].setTitle(europeanaEntries[j]);
                    }

                    if (europeanaEntries[j].Contains("\"link\":\""))
                    {
                        // Takes the text after the first "link":" up to the next ",": for
                        // …"link":"L","type"… the result is L.
                        europeanaEntries[j] = europeanaEntries[j].Split(new string[] { "\"link\":\"" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setLink(europeanaEntries[j]);
                        // Blocks at this point until the request for this link returns.
                        europeanaItems[europeanaItems.Count - 1].setEdmIsShownBy(getEdmIsShownBy(europeanaEntries[j]));

                    }
                }
            }
        }
        
        placePaintings();


        // Always true; Update ignores the result.
        return true;
    }

    void placePaintings()
    {

    }

    /// <summary>
    /// Fetches the record at link and returns the first edmIsShownBy value in it, or an empty
    /// string when the text lacks that word.
    /// </summary>
    string getEdmIsShownBy(string link)
    {
        string edmIsShownBy;

        UnityWebRequest europeanaEntireEntityRequest = new UnityWebRequest();
        europeanaEntireEntityRequest.url = link;
        europeanaEntireEntityRequest.method = "GET";
        europeanaEntireEntityRequest.useHttpContinue = false;
        europeanaEntireEntityRequest.chunkedTransfer = false;
        europeanaEntireEntityRequest.redirectLimit = 0;
        europeanaEntireEntityRequest.timeout = 60;

        // Receive HTTP Response from Server
        europeanaEntireEntityRequest.downloadHandler = new DownloadHandlerBuffer();

        // Send HTTP Request
        UnityWebRequestAsyncOperation europeanaEntireEntityResponse;
        europeanaEntireEntityResponse = europeanaEntireEntityRequest.SendWebRequest();

        // Spins until the request completes so the value can be returned directly; the calling
        // frame waits the whole time.
        while (!europeanaEntireEntityResponse.isDone)
        {

        }

        string result = europeanaEntireEntityRequest.downloadHandler.text;
        // Disposed once the body has been read into result.
        europeanaEntireEntityRequest.Dispose();
        if (result.Contains("edmIsShownBy"))
        {
            // Example: …"edmIsShownBy":"U","x"… yields U. The Contains test checks for the bare
            // word, while the split uses the quoted key form.
            edmIsShownBy = result.Split(new string[] { "\"edmIsShownBy\":\"" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0];
        }
        else
        {
            edmIsShownBy = "";
        }

        return edmIsShownBy;
    }
}
