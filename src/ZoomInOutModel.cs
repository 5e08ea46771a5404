/*
 * Scales a looked-at model with the mouse wheel when RayCastFunctions calls zoomInOut on each
 * frame, but only while getXLPStatus returns false. Each frame with upward scroll multiplies the
 * scale by 1.1, and downward scroll by 0.9. One notch each way leaves 1.1 × 0.9 = 0.99 of the
 * size, so zooming does not return exactly.
 */
using UnityEngine;

public class ZoomInOutModel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    { 
    }

    // Update is called once per frame
    void Update()
    {
       
    }




    public void zoomInOut()
    {
        if (!this.gameObject.GetComponent<DynamicLoadingHighFidelityModels>().getXLPStatus())
        {
            Debug.Log("Zoom / unzoom : " + Input.mouseScrollDelta.y.ToString());


            if (Input.mouseScrollDelta.y > 0)
            {
                this.gameObject.transform.localScale = Vector3.Scale(this.gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f));
            }
            else if(Input.mouseScrollDelta.y < 0)
            {
                this.gameObject.transform.localScale = Vector3.Scale(this.gameObject.transform.localScale, new Vector3(0.9f, 0.9f, 0.9f));
            }

        }

    }
}
