/*
 * Searches the Europeana API for images and puts them on display objects in the scene, all inside
 * one call that returns only when everything has been downloaded. Start finds the UI script and
 * runs a search with an empty selection, which falls back to paintings. searchItems builds the
 * query URL and waits for the reply. parseResponse then cuts the JSON text into EuropeanaItem
 * objects by string splits and makes one further request per item to get its image URL. placeItems
 * downloads each image into a texture on its display object and then calls UI.startNavigation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Assets.Scripts.Libraries.MyEuropeanaLibrary;
using System.Text.RegularExpressions;


public class Europeana_test_v04_ALT_VR_v01 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // offline is set only here, so every search after Start takes the network path.
        offline = false;

        // The UI script must sit on an object named ScriptHolder, because placeItems calls it
        // after placing the images.
        UI = GameObject.Find (name: "ScriptHolder").GetComponent<UIScript_ALT_VR_v01> ();

        // An empty selection matches no case in the switch below, so the first search is for
        // paintings.
        this.searchItems ("");
    }

    // Update is called once per frame
    void Update()
    {
        if (this.responseStatus == false) { }
    }
    /// <summary>
    /// Any selection that is not one of the toggle names, including an empty string, searches for
    /// paintings. When offline, an empty list goes to placeItems, which changes no textures but
    /// still starts navigation.
    /// </summary>
    public void searchItems(string selection)
    {
        List<EuropeanaItem> europeanaItems = new List<EuropeanaItem>();
        if (offline == false)
        {
            readyToPlacePaintings = false;

            
            // The key parameter is kept in a field and goes last in the query string.
            apiKeyParameter = "&wskey=YOUR_API_KEY";
            string descriptor = "https://www.europeana.eu/api/v2/search.json?query=";
            string mediaFilter = "&media=true";
            string reusabilityFilter = "&reusability=open";
            string typeFilter = "&edmType=image";

            Debug.Log("Europeana API Test");
            responseStatus = false;
            europeanaRequest = new UnityWebRequest();
            string searchTerm = "";
            // The terms use + instead of spaces so they can be joined into the URL unchanged.
            string[] searchTermsArray = { "paintings", "statues", "renaissance", "world+war+I", "world+war+II" };

            switch (selection)
            {
                case "TogglePaintings":
                    searchTerm = searchTermsArray[0];
                    break;
                case "ToggleStatues":
                    searchTerm = searchTermsArray[1];
                    break;
                case "ToggleRenaissance":
                    searchTerm = searchTermsArray[2];
                    break;
                case "ToggleWWI":
                    searchTerm = searchTermsArray[3];
                    break;
                case "ToggleWWII":
                    searchTerm = searchTermsArray[4];
                    break;
                default:
                    searchTerm = searchTermsArray[0];
                    break;
            }
            // For TogglePaintings this gives
            // search.json?query=paintings&media=true&edmType=image&reusability=open followed by
            // the key, so only open-reuse image records with media are asked for.
            europeanaRequest.url = descriptor + searchTerm + mediaFilter + typeFilter + reusabilityFilter + this.apiKeyParameter;
            Debug.Log("Requested URL: " + europeanaRequest.url);
            europeanaRequest.method = "GET";
            europeanaRequest.useHttpContinue = false;
            europeanaRequest.chunkedTransfer = false;
            // With a redirect limit of 0, a redirect reply is not followed. The timeout is in
            // seconds.
            europeanaRequest.redirectLimit = 0;
            europeanaRequest.timeout = 60;
            europeanaRequest.downloadHandler = new DownloadHandlerBuffer();
            // The loop below spins until the operation is done, so searchItems does not return
            // until the search, the item lookups and the image downloads have all finished.
            europeanaResponse = europeanaRequest.SendWebRequest();
        
            while (!europeanaResponse.isDone);
            if(europeanaResponse.isDone)
            {
                // responseStatus records that a reply has arrived.
                responseStatus = true;
                Debug.Log("Number of downloaded bytes: " + europeanaRequest.downloadedBytes.ToString());
                if (europeanaRequest.downloadHandler.isDone == true)
                {
                    // parseResponse reads europeanaRequest, so it must run before the Dispose
                    // below.
                    europeanaItems = parseResponse();
                }
                else { Debug.Log("Server response: " + europeanaRequest.responseCode.ToString()); }
                europeanaRequest.Dispose();
            }
        }
        // This runs on both the online and the offline path. An empty list still leads to
        // UI.startNavigation.
        placeItems(europeanaItems);
    }

    /// <summary>
    /// The JSON text is read without a parser, so the result depends on the exact order and
    /// punctuation of the API's output.
    /// </summary>
    private List<EuropeanaItem> parseResponse() 
    {
        string downloadHandlerResult = europeanaRequest.downloadHandler.text;

        Debug.Log("========================");
        Debug.Log("Download handler: " + europeanaRequest.downloadHandler.text);

        // The lookahead splits just before each "id": and keeps it. For
        // {"items":[{"id":"/1/a",...}] the pieces are {"items":[{ and "id":"/1/a",..., and a first
        // piece with no id is skipped below.
        string[] europeanaItemsMetadata = Regex.Split(downloadHandlerResult, "(?=\\\"id\\\":)");

        List<EuropeanaItem> europeanaItems = new List<EuropeanaItem>();


        for (int i = 0; i < europeanaItemsMetadata.Length; i++)
        {
            string[] europeanaItemMetadata = new string[0];
            // Create a new Europeana item object 
            // Split the response string by item
            // Split every item by the metadata fields of interest
            // Set ID
            // Set title
            // Set link
            // Set isShownby (make another HTTP request using the link)

            if (europeanaItemsMetadata[i].Contains("\"id\""))
            {
                // The item is added before its fields are read, so each piece that holds "id"
                // gives one entry even if no field matches. The setters below write to the last
                // entry.
                EuropeanaItem europeanaItem = new EuropeanaItem();
                europeanaItems.Add(europeanaItem);
                // Splitting at ]," breaks the piece after each array field, so the next field name
                // starts a segment, for example title":["Mona Lisa".
                europeanaItemMetadata = europeanaItemsMetadata[i].Split(new string[] { "],\"" }, System.StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < europeanaItemMetadata.Length; j++)
                {

                    if (europeanaItemMetadata[j].StartsWith("\"id\""))
                    {
                        // "id":"/1/a","x" loses its prefix and is cut at the next "," which gives
                        // 1/a.
                        europeanaItemMetadata[j] = europeanaItemMetadata[j].Replace("\"id\":\"/", "").Split(new string[] { "\",\"" }, System.StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setID(europeanaItemMetadata[j]);
                    }
                    if (europeanaItemMetadata[j].StartsWith("title\":[\""))
                    {
                        // title":["Mona Lisa" becomes Mona Lisa" and TrimEnd removes the last
                        // quote, giving Mona Lisa.
                        europeanaItemMetadata[j] = europeanaItemMetadata[j].Replace("title\":[\"", "").Split(new string[] { "\",\"" }, System.StringSplitOptions.RemoveEmptyEntries)[0].TrimEnd('\"');
                        europeanaItems[europeanaItems.Count - 1].setTitle(europeanaItemMetadata[j]);
                    }
                    if (europeanaItemMetadata[j].Contains("\"link\":\""))
                    {
                        // The text after "link":" up to the next "," is taken as the item's record
                        // URL.
                        europeanaItemMetadata[j] = europeanaItemMetadata[j].Split(new string[] { "\"link\":\"" }, System.StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "\",\"" }, System.StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setLink(europeanaItemMetadata[j]);
                        // Each item needs one more request, so 12 results cost 13 requests in all.
                        europeanaItems[europeanaItems.Count - 1].setEdmIsShownBy(getEdmIsShownBy(europeanaItemMetadata[j]));
                    }

                }
            }
        }

        return europeanaItems;
    }

    /// <summary>
    /// Item i goes to the i-th object tagged DisplayItemCanvas. Items beyond the number of tagged
    /// objects are dropped, and an item with an empty image URL leaves its object unchanged.
    /// </summary>
    private void placeItems(List<EuropeanaItem> europeanaItems)
    {
        GameObject[] europeanaItemsPositions = GameObject.FindGameObjectsWithTag("DisplayItemCanvas");
        
        for(int i = 0; i < europeanaItems.Count; i++)
        {
            if (i < europeanaItemsPositions.Length)
            {
                // The 4x4 size is only a starting point. Loading the image replaces the texture's
                // contents.
                Texture2D itemTexture = new Texture2D(4, 4, TextureFormat.DXT1, false); // TextureFormat.DXT1 or DXT5
                if (europeanaItems[i].getEdmIsShownBy() != "")
                {
                    // Each image is downloaded and waited for in turn, like the requests above.
                    WWW www = new WWW(europeanaItems[i].getEdmIsShownBy());
                    while (!www.isDone) ;
                    www.LoadImageIntoTexture(itemTexture);
                    www.Dispose();
                    europeanaItemsPositions[i].GetComponent<Renderer>().material.mainTexture = itemTexture;
                    // The ItemTitle component shows this title when its trigger is entered.
                    europeanaItemsPositions[i].GetComponent<ItemTitle>().setTitle(europeanaItems[i].getTitle());
                }
            }
        }

        // Navigation starts only after every image has been handled.
        UI.startNavigation();
    }


    private string getEdmIsShownBy(string link)
    {
        string result = "";
        UnityWebRequest europeanaItemRequest = new UnityWebRequest();
        europeanaItemRequest.url = link;
        europeanaItemRequest.method = "GET";
        europeanaItemRequest.useHttpContinue = false;
        europeanaItemRequest.chunkedTransfer = false;
        europeanaItemRequest.redirectLimit = 0;
        europeanaItemRequest.timeout = 60;
        UnityWebRequestAsyncOperation europeanaItemResponse;
        europeanaItemRequest.downloadHandler = new DownloadHandlerBuffer();
        europeanaItemResponse = europeanaItemRequest.SendWebRequest();

        while (!europeanaItemResponse.isDone) ;


        string downloadHandlerResult = europeanaItemRequest.downloadHandler.text;
        // The text is copied before Dispose, because disposing the request also releases its
        // download handler.
        europeanaItemRequest.Dispose();
        if (downloadHandlerResult.Contains("edmIsShownBy") == true)
        {
            result = downloadHandlerResult.Split(new string[] { "\"edmIsShownBy\":\"" }, System.StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "\",\"" }, System.StringSplitOptions.RemoveEmptyEntries)[0];
        }
        else
        {
            result = "";
        }

        return result;
    }

    // Variables
    bool offline;
    UIScript_ALT_VR_v01 UI;

    /// <summary>
    /// Shared by searchItems and parseResponse. A new request is made on every search and is
    /// disposed once it has been parsed.
    /// </summary>
    UnityWebRequest europeanaRequest;
    UnityWebRequestAsyncOperation europeanaResponse;
    bool responseStatus;
    bool readyToPlacePaintings;

    string apiKeyParameter;
}
