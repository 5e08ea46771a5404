/*
 * Runs the same Europeana search and display as a single call, but with paging, so repeated
 * searches fill new display objects. Start only finds the UI script, and a search runs when
 * searchItems is called, for example by the MakeNewCanvases scripts. Each call asks for the next
 * page through the start parameter, and placeItems offsets the display positions by 12 per page.
 * resultsPageCounter then moves on a page. Parsing splits the JSON text by hand and fetches each
 * item's record for its image URL. placeItems skips any item whose download throws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Assets.Scripts.Libraries.MyEuropeanaLibrary;
using System.Text.RegularExpressions;


public class Europeana_test_v05 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        offline = false;
        UI = GameObject.Find(name: "ScriptHolder").GetComponent<UIScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (this.responseStatus == false) { }
    }


    /// <summary>
    /// The default empty selection falls through to the paintings search.
    /// </summary>
    public void searchItems(string selection = "")
    {
        // Each call overwrites this field, so the switch sees only this call's selection.
        searchSelection = selection;
        
        List<EuropeanaItem> europeanaItems = new List<EuropeanaItem>();
        if (offline == false)
        {
            readyToPlacePaintings = false;

            
            apiKeyParameter = "&wskey=YOUR_API_KEY";
            string descriptor = "https://www.europeana.eu/api/v2/search.json?query=";
            string mediaFilter = "&media=true";
            string reusabilityFilter = "&reusability=open";
            string typeFilter = "&edmType=image";
            // resultsPageCounter starts at 0, so calls ask for start=1, then 13, then 25. The step
            // of 12 must match the one in placeItems.
            string displayCount = "&start=" + ((resultsPageCounter * 12) + 1).ToString();

            Debug.Log("Europeana API Test");
            responseStatus = false;
            europeanaRequest = new UnityWebRequest();
            string searchTerm = "";
            string[] searchTermsArray = { "paintings", "statues", "renaissance", "world+war+I", "world+war+II" };

            switch (searchSelection)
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
            
            // The paging parameter goes after the key. For the second call the URL ends in
            // &start=13.
            europeanaRequest.url = descriptor + searchTerm + mediaFilter + typeFilter + reusabilityFilter + apiKeyParameter + displayCount;
            Debug.Log("Requested URL: " + europeanaRequest.url);
            europeanaRequest.method = "GET";
            europeanaRequest.useHttpContinue = false;
            europeanaRequest.chunkedTransfer = false;
            europeanaRequest.redirectLimit = 0;
            europeanaRequest.timeout = 60;
            europeanaRequest.downloadHandler = new DownloadHandlerBuffer();
            // The loop below spins until the reply is done, so the whole page is fetched, parsed
            // and placed before searchItems returns.
            europeanaResponse = europeanaRequest.SendWebRequest();
        
            while (!europeanaResponse.isDone);
            if(europeanaResponse.isDone)
            {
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
        placeItems(europeanaItems);
        // The counter is raised after placeItems because placeItems uses the current page for its
        // offset. It rises even when the list is empty, so the next call still moves on a page.
        resultsPageCounter += 1;
    }

    private List<EuropeanaItem> parseResponse() 
    {
        string downloadHandlerResult = europeanaRequest.downloadHandler.text;

        Debug.Log("========================");
        Debug.Log("Download handler: " + europeanaRequest.downloadHandler.text);

        // The lookahead splits just before each "id": and keeps it, so each result record starts
        // its own piece.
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
                EuropeanaItem europeanaItem = new EuropeanaItem();
                europeanaItems.Add(europeanaItem);
                // Splitting at ]," breaks after each array field, so a segment can begin with the
                // next field's name.
                europeanaItemMetadata = europeanaItemsMetadata[i].Split(new string[] { "],\"" }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < europeanaItemMetadata.Length; j++)
                {
                    if (europeanaItemMetadata[j].StartsWith("\"id\""))
                    {

                        // "id":"/1/a","x" gives 1/a.
                        europeanaItemMetadata[j] = europeanaItemMetadata[j].Replace("\"id\":\"/", "").Split(new string[] { "\",\"" }, System.StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setID(europeanaItemMetadata[j]);
                    }
                    
                    // Contains, not StartsWith, so any segment that holds the title array is read.
                    // The title ends at the first quote mark: title":["A","B" gives A.
                    if (europeanaItemMetadata[j].Contains("title\":[\""))
                    {
                        string title = europeanaItemMetadata[j].Split(new string[] { "title\":[\"" }, System.StringSplitOptions.None)[1].Split(new string[] { "\"" }, System.StringSplitOptions.RemoveEmptyEntries)[0];
                        europeanaItems[europeanaItems.Count - 1].setTitle(title);
                    }
                    if (europeanaItemMetadata[j].Contains("link") == true)
                    {
                        europeanaItems[europeanaItems.Count - 1].setLink(europeanaItemMetadata[j].Substring(7).Split(',')[0].Split('"')[0]);
                        
                    }
                    if (europeanaItemMetadata[j].Contains("IsShownBy") == true)
                    {
                        // This fetches whatever link is stored for the item at this moment. It
                        // therefore relies on setLink having run earlier, in this segment or a
                        // previous one.
                        europeanaItems[europeanaItems.Count - 1].setEdmIsShownBy(getEdmIsShownBy(europeanaItems[europeanaItems.Count - 1].getLink()));
                    }

                }
            }
        }

        return europeanaItems;
    }

    private void placeItems(List<EuropeanaItem> europeanaItems)
    {
        GameObject[] europeanaItemsPositions = GameObject.FindGameObjectsWithTag("DisplayItemCanvas");
        
        for(int i = 0; i < europeanaItems.Count; i++)
        {
            // Page 1, item 0 gives index 12, so the second page fills the tagged objects that come
            // after the first twelve.
            int itemIndex = resultsPageCounter * 12 + i;
            
            // Items whose index goes past the tagged objects found now are dropped, so new display
            // objects must exist before the search runs.
            if (itemIndex < europeanaItemsPositions.Length)
            {
                Texture2D itemTexture = new Texture2D(4, 4, TextureFormat.DXT1, false); // TextureFormat.DXT1 or DXT5
                // An item with an empty or null image URL leaves its object unchanged.
                if (europeanaItems[i].getEdmIsShownBy() != "" && europeanaItems[i].getEdmIsShownBy() != null)
                {
                    try
                    {
                        WWW www = new WWW(europeanaItems[i].getEdmIsShownBy());
                        while (!www.isDone) ;
                        www.LoadImageIntoTexture(itemTexture);
                        www.Dispose();
                        europeanaItemsPositions[itemIndex].GetComponent<Renderer>().material.mainTexture = itemTexture;
                        europeanaItemsPositions[itemIndex].GetComponent<ItemTitle>().setTitle(europeanaItems[i].getTitle());
                    }
                    catch (System.Exception e)
                    {
                        // A failed download or a missing component skips this position and leaves
                        // its texture and title as they were.
                        continue;
                    }
                }
                    
            }
        }
        
        // Navigation starts once every item on the page has been handled.
        UI.startNavigation();
    }


    /// <summary>
    /// Fetches the record at link and returns the first edmIsShownBy value up to the next ",". It
    /// returns an empty string when the word is absent.
    /// </summary>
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
    UIScript UI;

    UnityWebRequest europeanaRequest;
    UnityWebRequestAsyncOperation europeanaResponse;
    bool responseStatus;
    bool readyToPlacePaintings;

    string apiKeyParameter;
    /// <summary>
    /// Starts at 0 and goes up by one after every searchItems call.
    /// </summary>
    int resultsPageCounter;
    string searchSelection;
}
