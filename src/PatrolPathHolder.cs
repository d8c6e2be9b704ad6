/*
 * Hands out patrol waypoints from a queue built from the serialized node list when the component
 * is enabled or SetPath is called. Null nodes are skipped. In endless mode the points cycle
 * forever; otherwise each point is given once and the last one repeats.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatrolPathHolder : MonoBehaviour
{
    [SerializeField]
    private List<Transform> _pathNodes;
    private Queue<Transform> _pathNodesStack = new Queue<Transform>();
    private bool endlessPath = true;

    public bool EndlessPath
    {
        set { endlessPath = value; }
    }

    private void OnEnable()
    {
        RecalculatePath();
    }

    /// <summary>
    /// Возвращает следующую точку, по кругу
    /// </summary>
    public Transform GetNextPathPoint()
    {
        Transform result = null;

        if (_pathNodesStack.Count == 0)
        {
            Debug.Log("<color=red>PatrolPathHolder not enabled or have 0 nodes</color>");
            return result;
        }

        if (endlessPath)
        {
            // Nodes A, B, C yield A, B, C, A and so on, because each dequeued node goes back to
            // the end.
            result = _pathNodesStack.Dequeue();
            _pathNodesStack.Enqueue(result);
        }
        else
        {
            // One-way mode drains the queue down to the final node, so A, B, C yields A, B, C, C
            // and so on.
            if (_pathNodesStack.Count == 1)
            {
                result = _pathNodesStack.Peek();
            }
            else
            {
                result = _pathNodesStack.Dequeue();
            }
        }

        return result;
    }

    public bool IsEmpty
    {
        get { return _pathNodes.Count == 0 || !gameObject.activeSelf; }
    }

	private void RecalculatePath()
	{
	    // A null or empty list returns before Clear, so the previous queue stays in use.
	    if (_pathNodes == null || _pathNodes.Count == 0)
        {
            return;
	    }
        _pathNodesStack.Clear();
	    _pathNodes.ForEach(delegate (Transform obj)
	    {
            if (obj != null)
                _pathNodesStack.Enqueue(obj);
        });
	}

    /// <summary>
    /// задаёт новый путь.
    /// </summary>
    public void SetPath(List<Transform> newPath)
    {
        _pathNodes = newPath;
        RecalculatePath();
    }
}
