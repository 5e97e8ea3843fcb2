/*
 * Puzzle checker that subscribes Ping to the events of each child Valve, Lever and Chnopf and
 * expects their inputs in the order of sequence, matching both kind and id. A correct input blinks
 * statusLight and advances, a wrong one restarts from the first entry, and finishing sets solved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MachineState : MonoBehaviour
{
    public List<InteractionState> sequence = new List<InteractionState>();
    public bool solved;
    public GameObject statusLight;
    int index;

    void Start()
    {
        Valve[] valves = GetComponentsInChildren<Valve>();
        Lever[] levers = GetComponentsInChildren<Lever>();
        Chnopf[] chnopfs = GetComponentsInChildren<Chnopf>();

        foreach (Valve item in valves)
        {
            item.e.AddListener(Ping);
        }
        foreach (Lever item in levers)
        {
            item.e.AddListener(Ping);
        }
        foreach (Chnopf item in chnopfs)
        {
            item.e.AddListener(Ping);
        }
    }

    void Update()
    {
        // Relights the lamp once solved, because the blink coroutine started by the final input
        // switches it off half a second later.
        if(solved && !statusLight.activeSelf)
        {
            statusLight.SetActive(true);
        }
    }

    public void Ping(InteractionState i)
    {
        print(i.interact);
        if (!solved)
        {
            // sequence needs at least one entry, as it is read at index before any check; a
            // mismatching input is not itself tested against the first entry.
            if (i.interact == sequence[index].interact && i.id == sequence[index].id)
            {
                print("-- good input");
                StartCoroutine(StatusBlink());
                index++;
                if (index == sequence.Count)
                {
                    print("-- SOLVED! ---------");
                    solved = true;
                }
            }
            else
            {
                print("-- oops ---------");
                index = 0;
            }
        }
    }

    IEnumerator StatusBlink()
    {
        statusLight.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        statusLight.SetActive(false);
    }
}
