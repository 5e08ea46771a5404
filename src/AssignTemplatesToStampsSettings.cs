/*
 * Maps each tagged stamp to a Greek and an English UI template object, looked up by name once at
 * startup, and writes both onto the stamp's ContentAssignment component. Start first shows every
 * child of this object so that name and tag searches, which skip inactive objects, can reach
 * anything beneath it. It then fills two 47-entry tables indexed by stamp id minus one, gives each
 * stamp its pair and hides the children again. Everything happens in one Start call, so templates
 * or stamps that are inactive or absent at that moment are not picked up.
 */
using UnityEngine;

public class AssignTemplatesToStampsSettings : MonoBehaviour
{
    /// <summary>
    /// Entry k holds the Greek template for the stamp whose id is k+1, and Start overwrites indices
    /// 0 to 46, replacing any values set on the component beforehand.
    /// </summary>
    public GameObject[] TemplatesOnStampsGR = new GameObject[47];
    /// <summary>
    /// The English table follows the same id-minus-one indexing as the Greek one.
    /// </summary>
    public GameObject[] TemplatesOnStampsEN = new GameObject[47];

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find and FindGameObjectsWithTag return only active objects, so the children
        // are switched on before any lookup and switched off again at the end.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(true);
        }


        // GameObject.Find returns a single object per name, so every entry that repeats a name
        // holds the same shared object. A name that matches no active object leaves null in that
        // slot.
        TemplatesOnStampsGR[0] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[1] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsGR[2] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsGR[3] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[4] = GameObject.Find("CanvasUI-Template_Type_[1-0-3-Desc]");
        TemplatesOnStampsGR[5] = GameObject.Find("CanvasUI-Template_Type_[1-0-3-Desc]");
        TemplatesOnStampsGR[6] = GameObject.Find("CanvasUI-Template_Type_[1-0-3-Desc]");
        TemplatesOnStampsGR[7] = GameObject.Find("CanvasUI-Template_Type_[2-2-2-Desc]");
        TemplatesOnStampsGR[8] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsGR[9] = GameObject.Find("CanvasUI-Template_Type_[2-1-2-Desc]");
        TemplatesOnStampsGR[10] = GameObject.Find("CanvasUI-Template_Type_[1-1-1-Desc]");
        TemplatesOnStampsGR[11] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsGR[12] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsGR[13] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsGR[14] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[15] = GameObject.Find("CanvasUI-Template_Type_[2-0-3-Desc]");
        TemplatesOnStampsGR[16] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsGR[17] = GameObject.Find("CanvasUI-Template_Type_[2-1-3-Desc]");
        TemplatesOnStampsGR[18] = GameObject.Find("CanvasUI-Template_Type_[3-1-3-Desc]");
        TemplatesOnStampsGR[19] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsGR[20] = GameObject.Find("CanvasUI-Template_Type_[2-1-2-Desc]");
        TemplatesOnStampsGR[21] = GameObject.Find("CanvasUI-Template_Type_[1-1-3-Desc]");
        TemplatesOnStampsGR[22] = GameObject.Find("CanvasUI-Template_Type_[1-1-1-Desc]");
        TemplatesOnStampsGR[23] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsGR[24] = GameObject.Find("CanvasUI-Template_Type_[1-1-3-Desc]");
        TemplatesOnStampsGR[25] = GameObject.Find("CanvasUI-Template_Type_[1-0-3-Desc]");
        TemplatesOnStampsGR[26] = GameObject.Find("CanvasUI-Template_Type_[2-0-1-Desc]");
        TemplatesOnStampsGR[27] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsGR[28] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsGR[29] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsGR[30] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[31] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[32] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[33] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[34] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[35] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[36] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[37] = GameObject.Find("CanvasUI-Template_Type_[1-0-1-Desc]");
        TemplatesOnStampsGR[38] = GameObject.Find("CanvasUI-Template_Type_[2-1-2-Desc]");
        TemplatesOnStampsGR[39] = GameObject.Find("CanvasUI-Template_Type_[2-0-1-Desc]");
        TemplatesOnStampsGR[40] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsGR[41] = GameObject.Find("CanvasUI-Template_Type_[1-1-1-Desc]");
        TemplatesOnStampsGR[42] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsGR[43] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsGR[44] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsGR[45] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsGR[46] = GameObject.Find("CanvasUI-Template_Type_[2-1-1-Desc]");

        // The English list mostly repeats the Greek one but differs at some ids, so each language
        // is chosen separately. For instance, index 1 names 1-0-2 here and 2-0-2 in the Greek
        // list.
        TemplatesOnStampsEN[0] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[1] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[2] = GameObject.Find("CanvasUI-Template_Type_[1-0-1-Desc]");
        TemplatesOnStampsEN[3] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[4] = GameObject.Find("CanvasUI-Template_Type_[1-0-3-Desc]");
        TemplatesOnStampsEN[5] = GameObject.Find("CanvasUI-Template_Type_[1-0-3-Desc]");
        TemplatesOnStampsEN[6] = GameObject.Find("CanvasUI-Template_Type_[1-0-3-Desc]");
        TemplatesOnStampsEN[7] = GameObject.Find("CanvasUI-Template_Type_[2-2-2-Desc]");
        TemplatesOnStampsEN[8] = GameObject.Find("CanvasUI-Template_Type_[1-2-2-Desc]");
        TemplatesOnStampsEN[9] = GameObject.Find("CanvasUI-Template_Type_[2-1-2-Desc]");
        TemplatesOnStampsEN[10] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[11] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[12] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[13] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsEN[14] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[15] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsEN[16] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsEN[17] = GameObject.Find("CanvasUI-Template_Type_[2-1-2-Desc]");
        TemplatesOnStampsEN[18] = GameObject.Find("CanvasUI-Template_Type_[3-1-2-Desc]");
        TemplatesOnStampsEN[19] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[20] = GameObject.Find("CanvasUI-Template_Type_[2-1-2-Desc]");
        TemplatesOnStampsEN[21] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[22] = GameObject.Find("CanvasUI-Template_Type_[1-1-1-Desc]");
        TemplatesOnStampsEN[23] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[24] = GameObject.Find("CanvasUI-Template_Type_[1-1-3-Desc]");
        TemplatesOnStampsEN[25] = GameObject.Find("CanvasUI-Template_Type_[1-0-3-Desc]");
        TemplatesOnStampsEN[26] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsEN[27] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[28] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsEN[29] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsEN[30] = GameObject.Find("CanvasUI-Template_Type_[1-0-1-Desc]");
        TemplatesOnStampsEN[31] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[32] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[33] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[34] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[35] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[36] = GameObject.Find("CanvasUI-Template_Type_[1-0-2-Desc]");
        TemplatesOnStampsEN[37] = GameObject.Find("CanvasUI-Template_Type_[1-0-1-Desc]");
        TemplatesOnStampsEN[38] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[39] = GameObject.Find("CanvasUI-Template_Type_[2-0-2-Desc]");
        TemplatesOnStampsEN[40] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[41] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[42] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[43] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[44] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[45] = GameObject.Find("CanvasUI-Template_Type_[1-1-2-Desc]");
        TemplatesOnStampsEN[46] = GameObject.Find("CanvasUI-Template_Type_[2-1-2-Desc]");


        // A stamp's position in this array plays no part in the match; only its id selects the
        // table row.
        GameObject[] stamps = GameObject.FindGameObjectsWithTag("Stamp");
        for (int i = 0; i < stamps.Length; i++)
        {
            // This is a linear search for j equal to the id, capped at the number of stamps found.
            // With 47 stamps, id 5 stops at j = 5 and reads row 4, while id 0, a negative id or id
            // 60 runs to j = 47 and reads row 46, the last one.
            int j = 1;
            // The cap also ties the reachable rows to the stamp count, so with only 10 tagged
            // stamps an id of 12 stops at j = 10 and gets row 9, not row 11.
            while (j != stamps[i].GetComponent<ContentAssignment>().id && j < stamps.Length)
                j++;

            // Each stamp must carry a ContentAssignment component, since it is fetched three times
            // per stamp and used directly.
            stamps[i].GetComponent<ContentAssignment>().GR_Preferred_UI_template = TemplatesOnStampsGR[j - 1];
            stamps[i].GetComponent<ContentAssignment>().EN_Preferred_UI_template = TemplatesOnStampsEN[j - 1];

            // The logged id is j, the row number plus one, which differs from the stamp's own id
            // whenever the cap was hit; reading the parent's name needs every stamp to have a
            // parent transform.
            Debug.Log("Assignment stamp-template: id = " + j + " stamp = " + stamps[i].transform.parent.name);
        }


        // Children are deactivated only after the assignments, since doing it earlier would hide
        // them from the searches above. The stored references stay valid while the children are
        // inactive.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
