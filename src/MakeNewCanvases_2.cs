/*
 * A one-shot trigger that extends the gallery. On entry it hides itself, spawns a canvases prefab
 * and a new trigger 30 units further along z, and loads the next page of results.
 */
using UnityEngine;

public class MakeNewCanvases_2 : MonoBehaviour
{
    public GameObject canvasesPrefab;
    public Transform canvasesSpawn;
    public GameObject triggerObject;

    GameObject spawn;
    Vector3 position;

    Europeana_test_v05 searchEuropeana;


    // Start is called before the first frame update
    void Start()
    {
        position = gameObject.transform.position;
        this.searchEuropeana = GameObject.Find("ScriptHolder").GetComponent<Europeana_test_v05>();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Wall object name:" + gameObject.name);

        // Deactivating this object stops it firing again. The new trigger reads its own position
        // in Start and carries the chain on.
        gameObject.SetActive(false);
        // x and y are reset to 0, so each spawn lies on the z axis.
        position.x = 0f;
        position.y = 0f;
        position.z = position.z + 30f;
        Instantiate(canvasesPrefab, position, canvasesSpawn.rotation);
        GameObject trigger = Instantiate(triggerObject, position, canvasesSpawn.rotation);
        trigger.SetActive(true);

        this.searchEuropeana.searchItems("");
    }
}
