/*
 * Waits until every listed enemy object is gone, then plays an animation and, two seconds later,
 * spawns each loot object with an optional effect at random positions around this object. Until
 * then the check repeats every _CheckTime seconds through a fresh coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerLootBox : MonoBehaviour
{
    public GameObject[] _EnemyList;
    public GameObject[] _SpawnObjects;
	public GameObject _SpawnFX;
    public float _SpawnDelay = 1;
    public float _CheckTime = 1;
    Transform _MyTransform;
	public Animation _Animation;
	public Vector2 _RandomLootSpawnPosRange;

    void Start()
    {  
        StartCoroutine(CheckEnemy());
        // Assigned after StartCoroutine, but the coroutine yields before anything else, so this is
        // set before it is used.
        _MyTransform = transform;
    }

    IEnumerator CheckEnemy()
    {
        yield return new WaitForSeconds(_CheckTime);
        bool b_ListEmpty = true;
        for (int i = 0; i < _EnemyList.Length; i++)
        {
            // Destroyed enemies compare equal to null under Unity's overloaded equality, so the
            // list counts as empty once all of them are destroyed.
            if (_EnemyList[i] != null)
            {
                b_ListEmpty = false;
            }
        }
        if (b_ListEmpty)
        {
			_Animation.Play();
			yield return new WaitForSeconds(2f);
			for (int i = 0; i < _SpawnObjects.Length; i++)
            {
				// Offset is up to ±x along world X and ±y along world Z, while the height stays at
				// this object's.
				Vector3 _RandomPosition = new Vector3 (_MyTransform.position.x + Random.Range(-_RandomLootSpawnPosRange.x,_RandomLootSpawnPosRange.x),_MyTransform.position.y,_MyTransform.position.z + Random.Range(-_RandomLootSpawnPosRange.y,_RandomLootSpawnPosRange.y));
				if (_SpawnFX != null) {
					Instantiate(_SpawnFX, _RandomPosition, _MyTransform.rotation);
				}
                Instantiate(_SpawnObjects[i], _RandomPosition, _MyTransform.rotation);
                yield return new WaitForSeconds(_SpawnDelay);
            }
        }
        else
        {
            StartCoroutine(CheckEnemy());
        }
    }
}
