using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoroutineService : MonoBehaviour
{
  private static MonoBehaviour instance;
  // Each running routine's wrapper, the coroutine that the host really runs.
  private static Dictionary<IEnumerator, IEnumerator> wrappers = new Dictionary<IEnumerator, IEnumerator>();

  /// <summary>
  /// Creates the host object on first use. Unity's null check is also true for a destroyed host, so
  /// a new one is made then.
  /// </summary>
  public static MonoBehaviour Instance
  {
    get
    {
      if (instance == null)
      {
        // The wrappers of a destroyed host were stopped with it.
        wrappers.Clear();
        GameObject obj = new GameObject("CoroutineService");
        instance = obj.AddComponent<CoroutineService>();
      }
      return instance;
    }
  }

  public static Coroutine StartCoroutine(IEnumerator routine)
  {
    // Instance is read first, so a new host's clearing comes before the wrapper is kept.
    return Instance.StartCoroutine(wrappers[routine] = Wrapper(routine));
  }

  public static void StopCoroutine(IEnumerator coroutine)
  {
    // A null routine, or one not running here, is ignored.
    IEnumerator wrapper;
    if (coroutine != null && wrappers.TryGetValue(coroutine, out wrapper))
    {
      wrappers.Remove(coroutine);
      Instance.StopCoroutine(wrapper);
    }
  }

  /// <summary>
  /// Steps the routine by hand so that it runs on the service's own object rather than on the
  /// caller's.
  /// </summary>
  private static IEnumerator Wrapper(IEnumerator routine)
  {
    while (true)
    {
      if (!routine.MoveNext())
      {
        break;
      }
      yield return routine.Current;
    }
    wrappers.Remove(routine);
  }
}
