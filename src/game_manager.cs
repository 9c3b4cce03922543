using UnityEngine;
using Fungus;

/// <summary>
/// Holds health, which starts at 4, and starts the Fungus dialogue blocks.
/// </summary>
public class game_manager : MonoBehaviour
{
    public Flowchart flowchart;
    public int hp;
    // Start is called before the first frame update
    void Start()
    {
        hp = 4;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame while hp stays at or below 0, so the failure block is asked for again
        // each frame.
        if(hp <= 0){
            flowchart.ExecuteBlock("Critical Failure");
        }
    }

    public void callSuccessDialogue(){
        flowchart.ExecuteBlock("Critical Success");
    }

    public void callPaperDialogue(){
        flowchart.ExecuteBlock("Find Note");
    }
}
