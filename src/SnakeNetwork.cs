/*
 * Keeps an ordered list of waypoint transforms, filled from the children of the path objects, and
 * answers position and distance queries on it for the snake segments. Segments call Initialize and
 * then register through Add; the init flag makes repeat calls from Start and from each segment
 * harmless. The boss segment drives the list: once it reaches the end, ChangePathEvent appends the
 * next path's waypoints, and RemoveFirstNode drops passed nodes while shifting the boss back so
 * its world position stays put.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnakeNetwork : MonoBehaviour
{
	//---------------------	
	public SnakeHandler snakeBoss;
	
	//--------------------
	
	public GameObject[] paths;
	public bool alternateBetweenPaths;
	
	
	private int currentPath;
	
	private List<SnakeHandler> handlers;
	private List<Transform> waypoints;

	private SnakeHandler tail;
	
	public int nextPath = -1;
	
	private bool init;
	public bool stoppedAtFinalNode;
	
	
	void Start(){
		Initialize();
	}
	
	public void Add(SnakeHandler hnd){
		
		handlers.Add(hnd);
	}
	
	public void ReloadNodes(){
		
		// Get current node
		int currentNode = snakeBoss.GetCurrentNode();
		// Delete the waypoints after the next node
		if (waypoints.Count > currentNode + 2){
		
			// Removes entries from the end down to index currentNode+2, keeping the current and
			// next node; for example, current node 3 with 8 waypoints removes 7, 6 and 5 and
			// leaves indices 0 to 4.
			for (int i = waypoints.Count-1; i > currentNode+1; i--){
				waypoints.RemoveAt(i);
			}
		
		}
		// Append the current path's waypoints
		LoadCurrentPath();
		
	}
	
	public void RemoveFirstNode(){
		
		// Remove the first node and move the boss back by its length
		if (waypoints.Count > 2){
			
			// Measured before removal; subtracting this length from the boss position keeps the
			// boss at the same world point, with the result clamped at zero.
			float d = Vector3.Distance(waypoints[0].position, waypoints[1].position);
			
			waypoints.RemoveAt(0);
			
			snakeBoss.networkCurrentPos = Mathf.Max(0f, snakeBoss.networkCurrentPos - d);
			
			// Recomputes the boss's node index and world position against the shortened list at
			// once.
			snakeBoss.UpdateNetworkPosition();
		}

	}
	
	public void Initialize(){
		if (init){
			return;
		}

		waypoints = new List<Transform>();
		handlers = new List<SnakeHandler>();
		
		// currentPath starts at 0, so the first path loads unless paths is empty.
		if (currentPath >= 0 && currentPath < paths.Length){
			LoadCurrentPath();
		}
		
		init = true;
	}
	
	
	
	public Transform GetNodeTransform(int i){
		if (i < waypoints.Count){
			return waypoints[i];
		}
		
		return null;
	}
	
	public Transform GetNextNodeTransform(int i){
		// Past the last node the index wraps to the first waypoint, as in GetNextNode and
		// GetNextNodeIndex.
		if (i+1 >= waypoints.Count){
			return waypoints[0];
		}
		return waypoints[i+1];
	}
	
	
	public Vector3 GetNode(int i){
		if (i < waypoints.Count){
			return waypoints[i].position;
		}
		
		return Vector3.zero;
	}
	
	public Vector3 GetNextNode(int i){
		if (i+1 >= waypoints.Count){
			return waypoints[0].position;
		}
		return waypoints[i+1].position;
	}
	
	public int GetNextNodeIndex(int i){
		if (i+1 >= waypoints.Count){
			return 0;
		}
		return i+1;
	}
	
	public bool IsNextNodeFinal(int i){
		// True only for the second-to-last index, the segment ending at the final waypoint; with 5
		// waypoints that is i = 3.
		if (i+1 == waypoints.Count-1){
			return true;
		}
		return false;
		
	}
	
	public float GetDistanceToNextNode(int i){
		Vector3 currentNode = GetNode(i);
		Vector3 nextNode = GetNextNode(i);
		
		float d = Vector3.Distance(currentNode,nextNode);
		return d;
	}
	
	public float GetNetworkLength(){
		// Add the distances to each node
		float value = 0f;
		// Sums the Count-1 segments between consecutive waypoints and leaves out the wrap-around
		// segment from the last waypoint back to the first.
		for (int i = 0; i < waypoints.Count-1; i++){
			value += GetDistanceToNextNode(i);
		}
		return value;
	}
	
	public int GetNetworkSize(){
		return waypoints.Count;
	}

	void LoadCurrentPath(){
		Transform ps = paths[currentPath].transform;
		for (int i = 0; i < ps.childCount; i++){
			Transform tr = ps.GetChild(i);		
			// Earlier waypoints are kept, so each loaded path chains onto the end of the list.
			tr.gameObject.SetActive(true);
			waypoints.Add(tr);
		}
	}
	
	public void ChangePathEvent(){
		// Acts only once the boss has covered the full length; a pending nextPath wins over
		// cycling, and with neither the stop flag is set.
		if (snakeBoss.networkCurrentPos >= GetNetworkLength()){
			
			stoppedAtFinalNode= false;
			
			// Load next path if selected
			if (nextPath >= 0 && nextPath < paths.Length){
				currentPath = nextPath;
				nextPath = -1;
				Debug.Log("Current Path set to: "+currentPath);
				LoadCurrentPath();
				
			// Or loop between paths
			}else if (alternateBetweenPaths){
				currentPath ++;
				if (currentPath >= paths.Length){
					currentPath = 0;
				}
				Debug.Log("Current Path set to: "+currentPath);
				LoadCurrentPath();
				
			// Or stop at last node
			}else{
				stoppedAtFinalNode = true;				
				
			}
		}
	}
	
	public bool IsStoppedAtFinalNode(){
		return stoppedAtFinalNode;
	}
}
