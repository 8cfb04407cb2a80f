/*
 * Destroys the parent object once none of its Caterpillar children remain, and reports how many
 * survive so each segment can size its burst. Destroyed components evaluate to false, so both
 * loops count only living segments.
 */
using UnityEngine;

public class CaterpillarParent : MonoBehaviour
{
    private Caterpillar[] children;

    // Start is called before the first frame update
    void Start()
    {
        // The list is captured once, so caterpillars added later are never counted.
        children = GetComponentsInChildren<Caterpillar>();
    }

    // Update is called once per frame
    void Update()
    {
        if (StayAlive(children) == false)
        {
            Destroy(gameObject);
        }
    }

    bool StayAlive(Caterpillar[] args)
    {
        for (int i= 0;i < args.Length; i++)
        {
            if (args[i]){
                return true;
            }
        }
      return false;
    }

    public int GetChildrenNumber()
    {
        int total = 0;
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i])
            {
                total++;
            }
        }
        return total;
    }
}
