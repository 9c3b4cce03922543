using UnityEngine;

/// <summary>
/// Tool tip collider that the slots recognise by name; it copies the tool's drag flag.
/// </summary>
public class tool_active_point : MonoBehaviour
{
    public GameObject parent;
    public float xofs;
    public float yofs;
    public bool drag;
    public int toolType;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // drag is read from the parent every frame, so a slot sees it only if this script runs
        // first.
        drag = parent.GetComponent<draggable>().drag;
        transform.position = parent.transform.position +  new Vector3(xofs,yofs,0);
    }
}
