/*
 * Wraps the enemy's NavMeshAgent for EnemyLifecycle. GetNavMeshAgent must run first, as
 * EnemyLifecycle.Awake does, because every other method uses the cached agent.
 */
using UnityEngine;
using MEC;

public class NPCMovement : MonoBehaviour
{
	private EnemyLifecycle EL;
	private UnityEngine.AI.NavMeshAgent NMA;
	
	public void SetEnemyLifecycle(EnemyLifecycle el)
	{
		EL = el;
	}
	
	public void GetNavMeshAgent()
	{
		NMA = GetComponent <UnityEngine.AI.NavMeshAgent>();
	}
	
	public void NavMeshAgent_OnEnterEngageDistance()
	{
		NMA.avoidancePriority = 98;
	}
	
	public void NavMeshAgent_OnExitEngageDistance()
	{
		NMA.avoidancePriority = 99;
	}
	
	public void NavMeshAgent_Warp(Vector3 position)
	{
		// Warp moves the agent straight to the position without pathfinding.
		NMA.Warp (position);
	}
	
	public void SetNavMeshAgent_Enabled()
	{
		NMA.enabled = true;
	}
	
	public void SetNavMeshAgent_Destination(Vector3 destination)
	{
		NMA.destination = destination;
	}
	
	public void SetNavMeshAgent_Speed(float speed)
	{
		NMA.speed = speed;
	}
	
	public void SetNavMeshAgent_Disabled()
	{
		NMA.enabled = false;
	}
}
