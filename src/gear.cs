using UnityEngine;

public class gear : MonoBehaviour
{
    public GameObject parent;
    public float xofs;
    public float yofs;
    public bool reverse;
    public float rotation;
    // Start is called before the first frame update
    void Start()
    {
        rotation = 0.3f;
    }

    // Update is called once per frame
    void Update()
    {
        // Gears only show while the parent state is above 2, meaning the device is open.
        transform.position = parent.transform.position + new Vector3(xofs,yofs,-5);
        if(parent.GetComponent<object_1>().state <= 2){
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
        }else{
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
        if(parent.GetComponent<object_1>().running){
            if(reverse){
                // Subtracts both Vector3.forward and rotation, so a reverse gear turns the same 1.3
                // degrees a frame as the others, the opposite way.
                transform.eulerAngles += -Vector3.forward + new Vector3(0,0,-rotation);
            }else{
                transform.eulerAngles += Vector3.forward + new Vector3(0,0,rotation);
            }            
        }
    }
}
