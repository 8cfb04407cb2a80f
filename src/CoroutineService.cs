using UnityEngine;
using System.Collections;

public class CoroutineService : MonoBehaviour
{
  private static MonoBehaviour instance;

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
        GameObject obj = new GameObject("CoroutineService");
        instance = obj.AddComponent<CoroutineService>();
      }
      return instance;
    }
  }

  public static Coroutine StartCoroutine(IEnumerator routine)
  {
    return Instance.StartCoroutine(Wrapper(routine));
  }

  public static void StopCoroutine(IEnumerator coroutine)
  {
    // A null routine is ignored.
    if (coroutine != null)
    {
      Instance.StopCoroutine(coroutine);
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
  }
}
