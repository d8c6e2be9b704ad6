using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Enemy;
using Mivezo.Game.Wave;
using Mivezo.Scene;
using Mivezo.UI.Game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Скрипт отвечает за массовые срачи на локации "Защита Объекта"
/// </summary>

public class DefenceOfTheObjects : MivezoCutScene {

	float _timerPlayer;

	/// <summary>
	/// Объект от которого отчитывается время.
	/// </summary>
	public Transform EnemyObject;
	/// <summary>
	/// Объект для проверки  активити.
	/// </summary>
	public Transform PlayerObject;

	/// <summary>
	/// Точка Спавна для главного Врага. Отдельный спавнер не нужен, т.к. там секция с карточками
	/// </summary>
	public Transform EnemyRespawnPoint;

	/// <summary>
	/// Префаб противника
	/// </summary>
	public GameObject EnemyHero;
	private GameObject cloneEnemyHero;
	
	private EnemyController _enemyHero;

	/// <summary>
	/// Точка респауна игрока (конвой)
	/// </summary>
	public Transform PlayerRespawnPoint;
	
	/// <summary>
	/// Анимация победы игрока + удаления объекта ливня
	/// </summary>
	public GameObject PlayerWin;
	/// <summary>
	/// Поражение (удаляется объект с ливнем).
	/// </summary>
	public GameObject EnemyWin;

	/// <summary>
	/// разграничение сцен для выкидывания из сцены в случае победы
	/// </summary>
	public GameObject PlayerFinish;
	public GameObject EnemyFinish;

	/// <summary>
	///  Поражение объекта для перехода на концовку (объект который подъезжает)
	/// </summary>
	public Animator PlayerObj;
	/// <summary>
	///  Победа объекта для перехода на концовку (объект который подъезжает)
	/// </summary>
	public Animator EnemyObj;

	private EliController _eliController;
	public WaveController[] wave;
	private GameController gameController;
	public Animation Gate;
	bool gateOpen;


	public VictoryCondition victoryCondition = VictoryCondition.EnemyDestroy;


/// <summary>
/// Время респауна для врагов и для игроков
/// </summary>
	public float DelayTime = 5f ;
	public float EnemyRespawnTime = 5f;
	public float PlayerRespawnTime = 5f;


	/// <summary>
	/// Only one result object is kept: EnemyWin unless the condition is PlayerDestroy, then
	/// PlayerWin.
	/// </summary>
	void Awake () {
		if(victoryCondition!= VictoryCondition.PlayerDestroy ) {
			Destroy(EnemyWin);
		}else {
			Destroy(PlayerWin);
		}
		// The first gate opening waits DelayTime seconds, the same value that also counts down the
		// first enemy spawn.
		_timerPlayer = DelayTime;
		gateOpen=true;
	}

	void Start () {
		gameController  = FindObjectOfType<GameController>();
		_eliController  = FindObjectOfType<EliController>();
		wave = FindObjectsOfType<WaveController>();
	}

	/// <summary>
	/// Timers here subtract Time.deltaTime, which inside FixedUpdate equals the fixed step, so they
	/// count real seconds.
	/// </summary>
	void FixedUpdate () {

		_timerPlayer-=Time.deltaTime;
		// gateOpen is true while the gate is waiting to open; it flips to false once the open
		// animation starts and back to true when the player is reset.
		if(_timerPlayer <=0 && gateOpen){
			gateOpen=false;
			Gate.Play("Indastry_MOBBA_Gate_Open");
			_timerPlayer =PlayerRespawnTime;
		}


		// While no enemy hero is tracked, DelayTime counts down to the next spawn; the enemy
		// coroutine later resets it to EnemyRespawnTime.
		if(_enemyHero ==null){

			DelayTime-=Time.deltaTime;
			if(DelayTime<=0) {
				// Guards against a second Instantiate while the 0.1 s coroutine from the previous
				// tick has not yet cleared cloneEnemyHero.
				if(cloneEnemyHero==null) {
					cloneEnemyHero= Instantiate(EnemyHero,EnemyRespawnPoint.position, Quaternion.identity) as GameObject;
				}
				if(cloneEnemyHero!=null) {
					if(_enemyHero ==null) {
						_enemyHero= cloneEnemyHero.transform.GetComponentInChildren<EnemyController>();
						 
					}
					if(_enemyHero!=null ){
						StartCoroutine(enemyHero(0.1f));
					}
				}
			}
		}else {
			
			// An idle hero that has reached its move target is sent again toward the player object
			// while that object is active.
			if(_enemyHero.AttackTarget ==null && Vector3.Distance(_enemyHero.transform.position,_enemyHero.MoveTarget.position)<1) { 
				if(PlayerObject.gameObject.activeSelf) {
					_enemyHero.MoveTarget.position = PlayerObject.position;
					_enemyHero.OnMove(4);
				}
			}
		}


		// Wave indexes are reset every physics tick, so waves never move past their current index.
		for(int i =0;i<wave.Length;i++) {
			wave[i].ResetCurrentWaveIndex();
		}
		
		// The player is never allowed to drop to 50 health or below: the player is moved to the
		// respawn point at full health, and the gate closes if it had opened.
		if (_eliController.Model.Health<=50)	{
			_eliController.transform.position = PlayerRespawnPoint.position;
			_eliController.MoveTarget.position = PlayerRespawnPoint.position;
			_eliController.Model.Health = _eliController.Model.MaxHealth;
			if(gateOpen==false) {
				gateOpen= true;
				Gate.Play("Indastry_MOBBA_Gate_Close");
				Gate["Indastry_MOBBA_Gate_Close"].speed =1.5f;
				_timerPlayer =PlayerRespawnTime;
			}
		}
		// A very large damage value is used so that losing the player object always kills the
		// player.
		if(PlayerObject.gameObject.activeSelf==false) {
			_eliController.OnDamage(10000000,null);
		}

		// Each finish marker is deactivated once, on the tick it is seen, so the end sequence
		// starts only once per side.
		if (PlayerFinish!=null)	{
			if(PlayerFinish.activeSelf) {
				PlayerFinish.SetActive(false);
				EnemyObj.Stop();
				StartCoroutine(_part_End(5f));
			}
		}

		if (EnemyFinish!=null)	{
			if(EnemyFinish.activeSelf) {
				EnemyFinish.SetActive(false);
				PlayerObj.Stop();
				StartCoroutine(_part_End(5f));
			}
		}
	}

	/// <summary>
	/// Runs 0.1 s after spawn; starts the new hero toward the player and re-arms the respawn timer.
	/// </summary>
	IEnumerator enemyHero (float t) {
		yield return new WaitForSeconds(t);
		_enemyHero.MoveTarget.position = PlayerObject.position;
		_enemyHero.OnMove(4);
		DelayTime=EnemyRespawnTime;
		// Clearing the clone lets the next spawn happen once _enemyHero becomes null again.
		cloneEnemyHero=null;
	}
	/// <summary>
	/// Переключение на следующую сцену
	/// </summary>
	IEnumerator _part_End(float t){
		yield return new WaitForSeconds(t);
		// OnFinishGame is always given true, whichever finish marker started this sequence.
		gameController.OnFinishGame(true);
		gameController.PlayCutScene(false);
		this.gameObject.SetActive(false);
	}
	public enum VictoryCondition{
		PlayerDestroy,
		EnemyDestroy
	}
}
