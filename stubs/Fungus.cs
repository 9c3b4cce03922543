// Stand-in for the Fungus dialogue plug-in, not Fungus itself: a Flowchart only names the block that
// it is asked to run, on standard output; the dialogue is not rebuilt.
namespace Fungus
{
    public class Flowchart : UnityEngine.MonoBehaviour
    {
        public void ExecuteBlock(string blockName) => System.Console.WriteLine(blockName);
    }
}
