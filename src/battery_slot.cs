/*
 * Models a battery slot that follows its parent and shows an empty, old-battery or new-battery
 * sprite, starting with the old battery. Once the parent's object_1 reports state 3 or 4, a
 * battery item released on the slot fills it, and tool type 3 released on it pulls the battery out
 * as an item. After each change, object_1.setState reads this slot's state to decide whether the
 * parent runs. The parent must carry both object_1 and game_manager.
 */
using UnityEngine;

public class battery_slot : MonoBehaviour
{
    public GameObject parent;
    public GameObject old_battery;
    public GameObject new_battery;
    private Sprite s0,s1,s2;
    /// <summary>
    /// object_1.setState treats only 2 as powered: with a new battery, running becomes true.
    /// </summary>
    public int state; // 0->empty 1->old 2->new
    Collider2D c2d;
    public float xofs,yofs;

    public bool hover;
    /// <summary>
    /// Set by OnTriggerEnter2D and never cleared when the collider leaves, so each use below also
    /// checks IsTouching to confirm the object is still over the slot.
    /// </summary>
    Collider2D trigger;
    GameObject collidingObj;
    /// <summary>
    /// Keeps the note and its dialogue to the first battery removal only.
    /// </summary>
    bool spawnedNote;

    public GameObject note;

    // Start is called before the first frame update
    void Start()
    {
        s0 = Resources.Load<Sprite>("Texture/battery_slot_1");
        s1 = Resources.Load<Sprite>("Texture/broken1");
        s2 = Resources.Load<Sprite>("Texture/new_battery_1");
        c2d = gameObject.GetComponent<Collider2D>();
        spawnedNote = false;
        state = 1;
        setSprite();
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = parent.transform.position + new Vector3(xofs,yofs,-5);
        int t_state = parent.GetComponent<object_1>().state;
        // Hidden while the parent's state is 0, 1 or 2. It is shown from 3 on, which are the
        // states in which the cover slot reports the cover taken off.
        if(t_state <= 2){
            gameObject.GetComponent<Renderer>().enabled = false;
        }else{
            gameObject.GetComponent<Renderer>().enabled = true;
        }
        if(trigger != null){
            if(Input.GetMouseButtonUp(0)){    
                // Matches both the scene instance's name and the name Unity gives a spawned copy,
                // so a battery pulled out earlier can be put back.
                if(collidingObj.name=="new_battery"||collidingObj.name=="new_battery(Clone)") 
                if(c2d.IsTouching(trigger) && state == 0){
                    // Accepts a battery only in parent state 3 or 4, with the cover off and at
                    // least one screw out. In state 5 the battery can't be changed.
                    if(collidingObj.GetComponent<draggable>().drag && (t_state == 3 || t_state == 4)){
                        state = 2;
                        setSprite();
                        trigger = null;
                        Destroy(collidingObj);
                        processEvent();
                    }
                }
            }
            if(Input.GetMouseButtonUp(0)){    
                if(collidingObj.name=="old_battery"||collidingObj.name=="old_battery(Clone)") 
                if(c2d.IsTouching(trigger) && state == 0){
                    if(collidingObj.GetComponent<draggable>().drag && (t_state == 3 || t_state == 4)){
                        state = 1;
                        setSprite();
                        trigger = null;
                        Destroy(collidingObj);
                        processEvent();
                    }
                }
            }
            // remove battery 
            if(Input.GetMouseButtonUp(0)){    
                if(collidingObj.name=="tool_active_point_collider") 
                if(c2d.IsTouching(trigger) && (t_state == 3 || t_state == 4)){     
                    var tool_drag = collidingObj.GetComponent<tool_active_point>().drag;
                    var tool_type = collidingObj.GetComponent<tool_active_point>().toolType;
                    // Only tool type 3 pulls a battery; any other tool costs one hp each time it is
                    // dropped on the slot.
                    if(tool_drag && tool_type == 3){
                        if(state == 1){
                            // The item that comes out matches what was in the slot and appears 0.5
                            // above it. An empty slot spawns nothing but still goes through the
                            // reset below.
                            Instantiate(old_battery, new Vector3(transform.position.x,transform.position.y + 0.5f, -6), Quaternion.identity);
                        }else if(state == 2){
                            Instantiate(new_battery, new Vector3(transform.position.x,transform.position.y + 0.5f, -6), Quaternion.identity);                        
                        }
                        trigger = null;
                        state = 0;
                        if(!spawnedNote){
                            Instantiate(note,new Vector3(transform.position.x,transform.position.y -0.5f,-6),Quaternion.identity);
                            spawnedNote = true;
                            parent.GetComponent<game_manager>().callPaperDialogue();
                        }
                        setSprite();
                        processEvent();
                    }else if(tool_drag){
                        parent.GetComponent<game_manager>().hp -= 1;
                    }                
                }
            }
        }
        hover = false;
    }
    void setSprite(){
        if(state == 0){
            GetComponent<SpriteRenderer>().sprite = s0;
        }else if(state == 1){
            GetComponent<SpriteRenderer>().sprite = s1;
        }else if(state == 2){
            GetComponent<SpriteRenderer>().sprite = s2;
        }
    }

    void OnMouseOver()
    {
        hover = true;
    }

    /// <summary>
    /// Has the parent recompute its state from all its slots. For example, fitting the new battery
    /// sets running, and with both screws and the cover back the fade then starts.
    /// </summary>
    void processEvent(){
            parent.GetComponent<object_1>().setState();
    }

    void OnTriggerEnter2D(Collider2D col){
        Debug.Log("cover:"+col.gameObject.name);
        trigger = col;
        collidingObj = col.gameObject;
    }
}
