/*
 * A yield instruction that keeps a coroutine waiting until every given routine has finished. The
 * constructor runs each one through CoroutineService, and each finished index is recorded until
 * the count matches; with no routines it does not wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaitForAll : CustomYieldInstruction
{
  private bool _keepWaiting;
  private HashSet<int> completedRoutines = new HashSet<int>();
  private List<IEnumerator> routines = new List<IEnumerator>();

  public override bool keepWaiting
  {
    get { return completedRoutines.Count < routines.Count; }
  }

  public WaitForAll(params IEnumerator[] routines)
  {
    this.routines = new List<IEnumerator>(routines);
    for (int i = 0; i < routines.Length; i++)
    {
      CoroutineService.StartCoroutine(WaitForRoutine(i));
    }
  }

  IEnumerator WaitForRoutine(int index)
  {
    yield return CoroutineService.StartCoroutine(routines[index]);
    completedRoutines.Add(index);
  }
}
