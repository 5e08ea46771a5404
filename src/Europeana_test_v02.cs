/*
 * Searches the Europeana API once at start-up with a fixed query and puts each result's image on a
 * tagged display object in the scene. Start sends the request held in the shared fields. Update
 * polls that request each frame; once it is done, Update logs the headers, hands off to
 * parseResponse and disposes the request. parseResponse turns the reply text into EuropeanaItem
 * objects by string matching and calls getEdmIsShownBy for each item link, which waits on a second
 * request for the full record. placeItems then downloads each item's image with WWW, waiting on
 * each download, and sets it as the main texture of the matching display object.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using System;

using Assets.Scripts.Libraries.MyEuropeanaLibrary;

public class Europeana_test_v02 : MonoBehaviour {

    // Step 1: Access the Europeana API
    UnityWebRequest europeanaRequest;
    /// <summary>
    /// Written by Start and polled by Update; both refer to the request in europeanaRequest.
    /// </summary>
    UnityWebRequestAsyncOperation europeanaResponse;
    /// <summary>
    /// Set true once the completed response is handled, so the work in Update is done once.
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

        Debug.Log("Europeana API Test");
        
        responseStatus = false;

        // Create HTTP Request
        europeanaRequest = new UnityWebRequest();

        string[] europeanaSearch = new string[10];
        europeanaSearch[0] = "paintings";
        europeanaSearch[1] = "statues";
        europeanaSearch[2] = "renaissance";
        europeanaSearch[3] = "world+war+I";
        europeanaSearch[4] = "world+war+II";

        // Uses the query at index 1, followed by the media, image-type and key parameters.
        europeanaRequest.url = europeana_api_search + europeanaSearch[1] + media + type + apiKeyParameter;

        Debug.Log("Requested URL: " + europeanaRequest.url);

        europeanaRequest.method = "GET";
        // With the next three lines: no Expect: 100-continue header, no chunked upload, no
        // redirects followed, and a 60-second limit.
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
        // Checked each frame; after the first completed response the whole block is skipped.
        if (responseStatus == false)
        {
            if (europeanaResponse.isDone)
            {
                responseStatus = true;

                Dictionary<string ,string> responseHeader = europeanaRequest.GetResponseHeaders();
                // A null header map falls back to an empty dictionary, so the loop simply does
                // nothing.
                foreach(KeyValuePair<string,string> header in responseHeader ?? new Dictionary<string, string>())
                {
                    Debug.Log("Key: " + header.Key +", value: "+ header.Value);
                }

                Debug.Log("Number of downloaded bytes: " + europeanaRequest.downloadedBytes.ToString());

                // Only a finished download handler is parsed; otherwise the status code is logged
                // and no items are placed.
                if (europeanaRequest.downloadHandler.isDone)
                {
                    parseResponse();
                }
                else
                {
                    Debug.Log("Server response: " + europeanaRequest.responseCode.ToString());
                }
                // Disposed after parseResponse returns, because parsing reads the body through
                // this request.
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

        // The lookahead keeps each "id": key at the start of its own piece; text before the first
        // id forms a piece of its own.
        string[] europeanaResult = Regex.Split(result, @"(?=\""id\"":)"); // Split response into individual europeana entries



        for (int i = 0; i < europeanaResult.Length; i++)
        {
            string[] europeanaEntries = new string[0];
            // Pieces that lack an id key create no item.
            if (europeanaResult[i].Contains("\"id\""))
            {
                EuropeanaItem europeanaItem = new EuropeanaItem();
                // The setters below reach this item as the last element of the list.
                europeanaItems.Add(europeanaItem);

                // Splits at "]," followed by a quote, so a title field's piece starts with
                // title":[".
                europeanaEntries = europeanaResult[i].Split(new string[] { "],\"" }, StringSplitOptions.RemoveEmptyEntries); // Split the individual europeana entities into their subparts

                for (int j = 0; j < europeanaEntries.Length; j++)
                {

                    if (europeanaEntries[j].StartsWith("\"id\""))
                    {
                        // For "id":"/123/abc","guid":… the stored id is 123/abc. The entry is
                        // replaced by this value, so the later checks in this pass see the id.
                        europeanaEntries[j] = europeanaEntries[j].Replace("\"id\":\"/", "").Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setID(europeanaEntries[j]);

                    }

                    if (europeanaEntries[j].StartsWith("title\":[\""))
                    {
                        // title":["A","B" stores A. A single title arrives as A" and the trailing
                        // quote is trimmed.
                        europeanaEntries[j] = europeanaEntries[j].Replace("title\":[\"", "").Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0].TrimEnd('\"');
                        europeanaItems[europeanaItems.Count - 1].setTitle(europeanaEntries[j]);
                    }

                    if (europeanaEntries[j].Contains("\"link\":\""))
                    {
                        // The link is the text between "link":" and the next ",".
                        europeanaEntries[j] = europeanaEntries[j].Split(new string[] { "\"link\":\"" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setLink(europeanaEntries[j]);
                        // Each link costs one blocking request before the next entry is examined.
                        europeanaItems[europeanaItems.Count - 1].setEdmIsShownBy(getEdmIsShownBy(europeanaEntries[j]));

                    }
                }
            }
        }

        // Hands over the full list, including items without an image address; placeItems skips
        // those.
        placeItems(europeanaItems);
        

        return true;
    }

    void placeItems(List <EuropeanaItem> europeanaItems)
    {
        // Display targets are paired with items by position in the array this call returns.
        GameObject[] wallOfItems = GameObject.FindGameObjectsWithTag("DisplayItemCanvas");

        // Items beyond the number of tagged objects are skipped, and tagged objects beyond the
        // number of items keep their texture.
        for (int i =0 ; i < europeanaItems.Count; i++)
        {
            // placed the i'th item from europeana items onto the i'th Display Item Canvas found in GameObjects
            if (i < wallOfItems.Length)
            {
                // A small placeholder; loading the image replaces its size and contents.
                Texture2D texture = new Texture2D(4,4,TextureFormat.DXT1, false);

                // Items without an image address leave their display object unchanged.
                if (europeanaItems[i].getEdmIsShownBy() != "")
                {
                    WWW www = new WWW(europeanaItems[i].getEdmIsShownBy());
                    // Waits for each image in turn, so the frame stalls until every image has
                    // downloaded.
                    while (!www.isDone)
                    { }

                    // Loads the downloaded image data into the texture before the loader is
                    // disposed.
                    www.LoadImageIntoTexture(texture);
                    www.Dispose();

                    // Accessing material gives this renderer its own material instance before the
                    // texture is set.
                    wallOfItems[i].GetComponent<Renderer>().material.mainTexture = texture;
                }



                
            }
        }
    }

    /// <summary>
    /// Requests the full record at link and returns its first edmIsShownBy value, or an empty
    /// string when the word is absent.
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

        // Busy-waits so the value can be returned synchronously.
        while (!europeanaEntireEntityResponse.isDone)
        {

        }

        string result = europeanaEntireEntityRequest.downloadHandler.text;
        europeanaEntireEntityRequest.Dispose();
        if (result.Contains("edmIsShownBy"))
        {
            // Example: …"edmIsShownBy":"U","y"… gives U.
            edmIsShownBy = result.Split(new string[] { "\"edmIsShownBy\":\"" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "\",\"" }, StringSplitOptions.RemoveEmptyEntries)[0];
        }
        else
        {
            edmIsShownBy = "";
        }

        return edmIsShownBy;
    }

}
