/*
 * Loads one page of painting images from the Europeana API into tagged display objects, without
 * waiting for the main search inside Start. Start builds the query and sends it. Update checks it
 * each frame, and once it is done parses it a single time, guarded by responseStatus, and then
 * disposes it. parseResponse fills the europeanaItems field by splitting the JSON text, fetching
 * each item's record in turn for its image URL. It then calls placeItems, which reads that field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Assets.Scripts.Libraries.MyEuropeanaLibrary;
using System.Text.RegularExpressions;

public class GetEuropeanaItems : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        readyToPlacePaintings = false;
        apiKeyParameter = "&wskey=YOUR_API_KEY";
        string descriptor = "https://www.europeana.eu/api/v2/search.json?query=";
        string mediaFilter = "&media=true";
        string typeFilter = "&edmType=image";
        // Here edmObject='' is put where a reusability filter would go in the query string.
        string reusabilityFilter = "&edmObject=''";
        

        responseStatus = false;
        europeanaRequest = new UnityWebRequest();
        // The search term is fixed, so every run shows paintings.
        string searchTerm = "paintings";
        europeanaRequest.url = descriptor + searchTerm + mediaFilter + typeFilter + reusabilityFilter + apiKeyParameter;
        Debug.Log("Requested URL: " + europeanaRequest.url);
        europeanaRequest.method = "GET";
        europeanaRequest.useHttpContinue = false;
        europeanaRequest.chunkedTransfer = false;
        europeanaRequest.redirectLimit = 0;
        europeanaRequest.timeout = 60;
        europeanaRequest.downloadHandler = new DownloadHandlerBuffer();
        // SendWebRequest returns at once, and the reply is picked up in Update.
        europeanaResponse = europeanaRequest.SendWebRequest();
    }

    // Update is called once per frame
    void Update()
    {
        // responseStatus stays false until the first frame in which the request is done, so
        // parsing happens only once.
        if(!this.responseStatus)
        {
            if (this.europeanaResponse.isDone)
            {
                this.responseStatus = true;
                if (europeanaRequest.downloadHandler.isDone == true)
                {
                    parseResponse();
                }
                else { Debug.Log("Server response: " + europeanaRequest.responseCode.ToString()); }
                // Dispose comes after parseResponse, because parsing reads the handler's text.
                europeanaRequest.Dispose();
            }
        }
    }

    bool parseResponse() 
    {
        string downloadHandlerResult = europeanaRequest.downloadHandler.text;

        Debug.Log("========================");
        Debug.Log("Download handler: " + europeanaRequest.downloadHandler.text);

        // The lookahead splits just before each "id": and keeps it, so each result record starts
        // its own piece.
        string[] europeanaItemsMetadata = Regex.Split(downloadHandlerResult, "(?=\\\"id\\\":)");

        // The field is replaced on each parse, and placeItems reads it afterwards.
        this.europeanaItems = new List<EuropeanaItem>();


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
                this.europeanaItems.Add(europeanaItem);
                // Splitting at ]," breaks after each array field, so a segment can begin with the
                // next field's name, such as title":[".
                europeanaItemMetadata = europeanaItemsMetadata[i].Split(new string[] { "],\"" }, System.StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < europeanaItemMetadata.Length; j++)
                {

                    if (europeanaItemMetadata[j].StartsWith("\"id\""))
                    {
                        europeanaItemMetadata[j] = europeanaItemMetadata[j].Replace("\"id\":\"/", "").Split(new string[] { "\",\"" }, System.StringSplitOptions.RemoveEmptyEntries)[0];
                        this.europeanaItems[europeanaItems.Count - 1].setID(europeanaItemMetadata[j]);
                    }
                    if (europeanaItemMetadata[j].StartsWith("title\":[\""))
                    {
                        // title":["Mona Lisa" becomes Mona Lisa.
                        europeanaItemMetadata[j] = europeanaItemMetadata[j].Replace("title\":[\"", "").Split(new string[] { "\",\"" }, System.StringSplitOptions.RemoveEmptyEntries)[0].TrimEnd('\"');
                        this.europeanaItems[europeanaItems.Count - 1].setTitle(europeanaItemMetadata[j]);
                    }
                    if (europeanaItemMetadata[j].Contains("\"link\":\""))
                    {
                        europeanaItemMetadata[j] = europeanaItemMetadata[j].Split(new string[] { "\"link\":\"" }, System.StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "\",\"" }, System.StringSplitOptions.RemoveEmptyEntries)[0];
                        this.europeanaItems[europeanaItems.Count - 1].setLink(europeanaItemMetadata[j]);
                        // The record request for each item is waited on inside parseResponse, so
                        // all of them are made within the single Update frame that handles the
                        // reply.
                        this.europeanaItems[europeanaItems.Count - 1].setEdmIsShownBy(getEdmIsShownBy(europeanaItemMetadata[j]));
                    }

                }
            }
        }

        // Images are placed right after parsing. Update does not use the returned value.
        placeItems();
        return true;
    }


    /// <summary>
    /// The i-th item goes to the i-th tagged object. No title is set here, and an item without an
    /// image URL is skipped.
    /// </summary>
    private void placeItems()
    {
        GameObject[] europeanaItemsPositions = GameObject.FindGameObjectsWithTag("DisplayItemCanvas");
        
        for(int i = 0; i < this.europeanaItems.Count; i++)
        {
            if (i < europeanaItemsPositions.Length && this.europeanaItems[i].getEdmIsShownBy() != "")
            {
                Texture2D itemTexture = new Texture2D(4, 4, TextureFormat.DXT1, false); // TextureFormat.DXT1 or DXT5
                WWW www = new WWW(this.europeanaItems[i].getEdmIsShownBy());
                while (!www.isDone) ;
                www.LoadImageIntoTexture(itemTexture);
                www.Dispose();
                europeanaItemsPositions[i].GetComponent<Renderer>().material.mainTexture = itemTexture;
            }
        }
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

    UnityWebRequest europeanaRequest;
    UnityWebRequestAsyncOperation europeanaResponse;
    bool responseStatus;
    bool readyToPlacePaintings;

    string apiKeyParameter;
    List<EuropeanaItem> europeanaItems;
}
