/*
 * Runs a Europeana search chosen in the UI and places the results' images and titles on tagged
 * display objects, then starts navigation in the UIScript found on ScriptHolder. Start caches that
 * UIScript and clears the offline flag, so searchItems must be called after Start. searchItems
 * sends the request and busy-waits on it. parseResponse returns the parsed list, and
 * getEdmIsShownBy makes one extra blocking request per item link to find its image address.
 * placeItems runs whether or not any items were parsed, so navigation still starts when offline or
 * when the download handler did not finish.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using System;

using Assets.Scripts.Libraries.MyEuropeanaLibrary;

public class Europeana_test_v04 : MonoBehaviour
{
    // Are the posted displayitems offline or online
    bool offline;
    /// <summary>
    /// Cached in Start and used by placeItems once the items are placed.
    /// </summary>
    UIScript UI;

    // Step 1: Access the Europeana API
    UnityWebRequest europeanaRequest;
    UnityWebRequestAsyncOperation europeanaResponse;
    bool responseStatus;
    bool readyToPlacePaintings;

    string apiKeyParameter;

    // Use this for initialization
    void Start()
    {
        // Only assigned here, so the online branch in searchItems always runs.
        offline = false;
        // Fails at startup unless an object named ScriptHolder carrying a UIScript exists.
        UI = GameObject.Find("ScriptHolder").GetComponent<UIScript>();
    }


    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Called from the UI with a toggle name; builds, sends and handles the search within this one
    /// call.
    /// </summary>
    public void searchItems(string selection)
    {
        // Starts empty, so placeItems still receives a list when the search is skipped or not
        // parsed.
        List<EuropeanaItem> europeanaItems = new List<EuropeanaItem>();
        // When offline, no request is made and the empty list goes straight to placeItems.
        if (!offline)
        {
            readyToPlacePaintings = false;

            apiKeyParameter = "&wskey=YOUR_API_KEY";
            // Search paintings https://www.europeana.eu/api/v2/search.json?query=painting&media=true&edmType=image&edmObject=%22%22*&reusability=open&wskey=YOUR_API_KEY
            // Europeana API URL Search
            string europeana_api_search = "https://www.europeana.eu/api/v2/search.json?query=";

            // Europeana API URL Search Parameters
            string media = "&media=true";
            string type = "&edmType=image"; // &edmType=“3D“ or &edmType=IMAGE or &edmType=TEXT - Only one of the above at a time.
            // Limits results to items whose reuse rights are marked open.
            string reusability = "&reusability=open";

            Debug.Log("Europeana API Test");

            responseStatus = false;

            // Create HTTP Request
            europeanaRequest = new UnityWebRequest();

            string querySearch = "";
            string[] europeanaSearch = new string[10];
            europeanaSearch[0] = "paintings";
            europeanaSearch[1] = "statues";
            europeanaSearch[2] = "renaissance";
            europeanaSearch[3] = "world+war+I";
            europeanaSearch[4] = "world+war+II";

            // Toggle names map to search terms; anything else falls back to paintings.
            switch (selection)
            {
                case "TogglePaintings":
                    querySearch = europeanaSearch[0];
                    break;
                case "ToggleStatues":
                    querySearch = europeanaSearch[1];
                    break;
                case "ToggleRenaissance":
                    querySearch = europeanaSearch[2];
                    break;
                case "ToggleWWI":
                    querySearch = europeanaSearch[3];
                    break;
                case "ToggleWWII":
                    querySearch = europeanaSearch[4];
                    break;
                default:
                    querySearch = europeanaSearch[0];
                    break;

            }

            // The order is base search address, selected term, media, type, reusability, key.
            europeanaRequest.url = europeana_api_search + querySearch + media + type + reusability + apiKeyParameter;

            Debug.Log("Requested URL: " + europeanaRequest.url);

            europeanaRequest.method = "GET";
            // With the three lines after it: no Expect: 100-continue header, no chunked upload,
            // redirects not followed, and a 60-second timeout.
            europeanaRequest.useHttpContinue = false;
            europeanaRequest.chunkedTransfer = false;
            europeanaRequest.redirectLimit = 0;
            europeanaRequest.timeout = 60;

            // Receive HTTP Response from Server
            europeanaRequest.downloadHandler = new DownloadHandlerBuffer();

            // Send HTTP Request
            europeanaResponse = europeanaRequest.SendWebRequest();

            // Spins until completion, so the check that follows always sees a finished request.
            while (!europeanaResponse.isDone) { }

            if (europeanaResponse.isDone)
            {
                responseStatus = true;

                Debug.Log("Number of downloaded bytes: " + europeanaRequest.downloadedBytes.ToString());

                // Items are parsed only from a finished download handler; otherwise the list stays
                // empty.
                if (europeanaRequest.downloadHandler.isDone)
                {
                    // Replaces the empty list with the parsed items.
                    europeanaItems = parseResponse();
                }
                else
                {
                    Debug.Log("Server response: " + europeanaRequest.responseCode.ToString());
                }
                // Disposed after parsing, since parseResponse reads the body through this request.
                europeanaRequest.Dispose();
            }
        }

        // Also reached when offline, so the display and navigation steps always follow a search
        // call.
        placeItems(europeanaItems);
    }

    /*
     * Parse the response text from the response of the WebRequest. 
     */
    List<EuropeanaItem> parseResponse()
    {
        String result = europeanaRequest.downloadHandler.text;


        Debug.Log("========================");
        Debug.Log("Download handler: " + europeanaRequest.downloadHandler.text);


        List<EuropeanaItem> europeanaItems = new List<EuropeanaItem>();

        // Each piece starts at an "id": key, kept by the lookahead; the text before the first id
        // forms its own piece.
        string[] europeanaResult = Regex.Split(result, @"(?=\""id\"":)"); // Split response into individual europeana entries



        for (int i = 0; i < europeanaResult.Length; i++)
        {
            string[] europeanaEntries = new string[0];
            // Pieces without an id key are ignored.
            if (europeanaResult[i].Contains("\"id\""))
            {
                EuropeanaItem europeanaItem = new EuropeanaItem();
                // The setters below address this item as the list's last element.
                europeanaItems.Add(europeanaItem);

                // Splitting at "]," followed by a quote leaves a title piece starting with
                // title":[".
                europeanaEntries = europeanaResult[i].Split(new string[] { "],\"" }, StringSplitOptions.RemoveEmptyEntries); // Split the individual europeana entities into their subparts

                for (int j = 0; j < europeanaEntries.Length; j++)
                {

                    if (europeanaEntries[j].StartsWith("\"id\""))
                    {
                        // "id":"/123/abc","y":… yields 123/abc; the entry now holds this value for
                        // the title and link checks.
                        europeanaEntries[j] = europeanaEntries[j].Replace("\"id\":\"/", "").Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setID(europeanaEntries[j]);

                    }

                    if (europeanaEntries[j].StartsWith("title\":[\""))
                    {
                        // title":["A","B" yields A; a single title comes through as A" and the
                        // trailing quote is trimmed.
                        europeanaEntries[j] = europeanaEntries[j].Replace("title\":[\"", "").Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0].TrimEnd('\"');
                        europeanaItems[europeanaItems.Count - 1].setTitle(europeanaEntries[j]);
                    }

                    if (europeanaEntries[j].Contains("\"link\":\""))
                    {
                        // Extracts the text between "link":" and the next ",".
                        europeanaEntries[j] = europeanaEntries[j].Split(new string[] { "\"link\":\"" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setLink(europeanaEntries[j]);
                        // Blocks here for one request per link.
                        europeanaItems[europeanaItems.Count - 1].setEdmIsShownBy(getEdmIsShownBy(europeanaEntries[j]));

                    }
                }
            }
        }

        // Items with no image address stay in the list; placeItems skips them.
        return europeanaItems;
    }

    void placeItems(List<EuropeanaItem> europeanaItems)
    {
        // Items go to the display objects in the order this call returns them.
        GameObject[] wallOfItems = GameObject.FindGameObjectsWithTag("DisplayItemCanvas");


        for (int i = 0; i < europeanaItems.Count; i++)
        {
            // placed the i'th item from europeana items onto the i'th Display Item Canvas found in GameObjects
            if (i < wallOfItems.Length)
            {
                // Placeholder texture; loading the image resizes it.
                Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);

                // Without an image address, the display object keeps both its texture and its
                // title.
                if (europeanaItems[i].getEdmIsShownBy() != "")
                {
                    WWW www = new WWW(europeanaItems[i].getEdmIsShownBy());
                    // Each image download is waited on before the next one starts.
                    while (!www.isDone)
                    { }

                    // Fills the texture with the downloaded image data.
                    www.LoadImageIntoTexture(texture);
                    www.Dispose();

                    wallOfItems[i].GetComponent<Renderer>().material.mainTexture = texture;
                    // Each display object needs an ItemTitle component; it receives the first
                    // title parsed for the item.
                    wallOfItems[i].GetComponent<ItemTitle>().setTitle(europeanaItems[i].getTitle());
                }




            }
        }

        // Called after the loop even when no item was placed.
        UI.startNavigation();

    }

    /// <summary>
    /// Returns the first edmIsShownBy value found in the full record at link, or an empty string
    /// when the word is missing.
    /// </summary>
    string getEdmIsShownBy(string link)
    {
        string edmIsShownBy = "";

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

        // Busy-waits so the caller receives the value synchronously.
        while (!europeanaEntireEntityResponse.isDone)
        {

        }

        string result = europeanaEntireEntityRequest.downloadHandler.text;
        europeanaEntireEntityRequest.Dispose();
        if (result.Contains("edmIsShownBy"))
        {
            // Example: …"edmIsShownBy":"U","w"… gives U.
            edmIsShownBy = result.Split(new string[] { "\"edmIsShownBy\":\"" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0];
        }
        else
        {
            edmIsShownBy = "";
        }

        return edmIsShownBy;
    }

}
