/*
 * Holds the parent's assembly state. setState recomputes it from the two screw slots, the cover
 * slot and the battery slot whenever one of them changes. The gears and the battery slot read
 * state and running from here.
 */
using UnityEngine;

public class object_1 : MonoBehaviour
{
    public int state; // 0->complete 1->incomplete 2->all screw 3->screw+cover 4->screw+cover+battery
    public int screws;
    public GameObject screw_1,screw_2;
    public GameObject cover;
    public GameObject battery;
    public bool running;
    public GameObject scene_fader;

    // Start is called before the first frame update
    void Start()
    {
        screws = 0;
        state = 0;
        setState();
        running = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setState(){//called when state changed
        int st1 = screw_1.GetComponent<screw_slot>().state;
        int st2 = screw_2.GetComponent<screw_slot>().state;
        int op = cover.GetComponent<cover_1_slot>().state;
        int bat = battery.GetComponent<battery_slot>().state;

        if(bat == 2){
            running = true;
        }else{
            running = false;
        }

        // set state
        if(st1 == 2 && st2 == 2 && op == 0){
            state = 0;
            if(running)scene_fader.GetComponent<scene_fader>().fade = true;
        }else if(st1 == 0 && st2 == 0 && op == 0){
            state = 2;
        }else if((st1 != 2 ||st2 != 2) && op == 0){
            state = 1;
        }else if(st1 == 0 && st2 == 0 && op == 1){
            state = 3;
        }else if(st1 == 2 && st2 == 2 && op == 1){
            state = 5;
        }else if((st1 != 2 ||st2 != 2) && op == 1){
            state = 4;
        }
    }
}
