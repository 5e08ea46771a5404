/*
 * Extends the gallery when something enters this trigger. It spawns another canvases prefab
 * further along z and asks Europeana_test_v05 on ScriptHolder to load the next page of results.
 */
using UnityEngine;

public class MakeNewCanvases : MonoBehaviour
{
    public GameObject canvasesPrefab;
    public Transform canvasesSpawn;

    GameObject spawn;
    Vector3 position;

    Europeana_test_v05 searchEuropeana;


    // Start is called before the first frame update
    void Start()
    {
        position = gameObject.transform.parent.position;
        this.searchEuropeana = GameObject.Find("ScriptHolder").GetComponent<Europeana_test_v05>();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Wall object name:" + gameObject.name);
        Debug.Log("Wall object - parent name:" + gameObject.transform.parent.name);
        

        // position builds up, so successive entries spawn at parent z+30, then z+60, and so on.
        position.z = position.z + 30f;

        Instantiate(canvasesPrefab, position, canvasesSpawn.rotation);

        this.searchEuropeana.searchItems("");
    }
}
