/*
 * Lets a sprite be picked up and moved with the mouse, and exposes drag so slots can tell whether
 * a dropped item was being carried.
 */
using UnityEngine;

public class draggable : MonoBehaviour
{
    public bool drag; // done drag
    public bool hover;

    Vector3 offset;
    PolygonCollider2D pc2d;
    // Start is called before the first frame update
    void Start()
    {
        drag = false;
        hover = false;
        pc2d = gameObject.GetComponent<PolygonCollider2D>(); 
    }

    // Update is called once per frame
    void Update()
    {        
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        
        if(hover && Input.GetMouseButtonDown(0)){
            drag = true;
            // Stores the grab point relative to the sprite; subtracting it later keeps that point
            // under the cursor instead of snapping the sprite's centre to it.
            offset = mousePos - new Vector3(transform.position.x,transform.position.y);
        }
        // stop drag
        if(drag){
            if(Input.GetMouseButtonUp(0)){
                drag = false;
                transform.position = new Vector3(transform.position.x,transform.position.y,0);
            }else{
                transform.position = new Vector3(mousePos.x, mousePos.y, 10) - new Vector3(offset.x, offset.y, 0);
            }
        }
        hover = false;
    }

    void OnMouseOver()
    {
        hover = true;
    }
}
