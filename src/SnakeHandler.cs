using UnityEngine;


public class SnakeHandler : MonoBehaviour
{

	//---------------------
	public SnakeNetwork network;
	//--------------------
	public float speed;
	
	public float lastNodeUpdate;
	public float lastPathUpdate;
	
	//--------------------
	
	float pathCurrentPos;
	public float networkCurrentPos;
	
	//--------------------
	public SnakeHandler[] children;
	public float childDistance = 7f;
	
	// Initial node
	public int networkCurrentNode = -1;
	
	/// <summary>
	/// Registers with the shared network; Initialize returns early after its first run, so every
	/// segment calling it is harmless.
	/// </summary>
	void Start () {
		network.Initialize();
		network.Add(this);
		int s = network.GetNetworkSize();
		
		if (s > 0){
			networkCurrentNode = 0;
			pathCurrentPos = 0f;
			
			lastNodeUpdate = Time.time;
			lastPathUpdate = Time.time;
			
			// Check network position (set to to end if negative)
			if (networkCurrentPos - children.Length*childDistance < 0f){
				networkCurrentPos = children.Length * childDistance;
			}
		}
	}	
	
	Vector3 GetCurrentPosition(){
		// Get current and next nodes
		Vector3 currentNode = network.GetNode(networkCurrentNode);
		Vector3 nextNode = network.GetNextNode(networkCurrentNode);
		
		// Get the distance from the current node to the next one
		float distance = network.GetDistanceToNextNode(networkCurrentNode);
		
		// Stay on the current node if distance is zero
		if (distance <= 0f){
			return currentNode;
		}else{
			// Compute the normalized position of the node
			Vector3 dir = Vector3.Lerp(currentNode, nextNode, pathCurrentPos / distance);
			return dir;
		}
		
	}
	
		
	
	void UpdateForwardDir(){
		
		// Get current and next nodes
		Vector3 currentNode = network.GetNode(networkCurrentNode);
		Vector3 nextNode = network.GetNextNode(networkCurrentNode);
		
		Vector3 wantedForward = nextNode - currentNode;
		
		// Turn towards the next node
		transform.forward = Vector3.RotateTowards(transform.forward, wantedForward, Time.deltaTime*4f, 0f);
	
	}
	
	

	
	public void UpdateNetworkPosition(){
		
		// Only the head advances itself; children get their position set by the head each step.
		if (network.snakeBoss == this){
			networkCurrentPos += speed * Time.deltaTime;
		}
		
		float networkLength = network.GetNetworkLength();
		
		// Alternate between paths
		if (network.IsNextNodeFinal(networkCurrentNode)){
			
			network.ChangePathEvent();
			
		}
		
		
		
		// If network position exceeds limit, stop at the end of the path
		if (networkCurrentPos > networkLength){
			networkCurrentPos = networkLength ;
				
		}else if (networkCurrentPos < 0f){
			// If negative, go to the end
			networkCurrentPos += networkLength;
				
		}
		
		
		// Clamp follows the wrap so a value still negative after adding one length stays in range.
		networkCurrentPos = Mathf.Clamp(networkCurrentPos, 0f, networkLength);
		
		//=============================================================
		// Get new current node
		float position = networkCurrentPos;
		float calc = 0f;
		int newNode = 0;
		
		// Walks the segments summing lengths until the next one would pass the position; the count
		// reached is the current node and the leftover is the offset within it.
		for (int i=0; i<network.GetNetworkSize(); i++){
			
			// Get distance to the node
			float d = network.GetDistanceToNextNode(i);
		
			// Check if you are between that node and the next one
			// Subtract distance to the node from the node position
			if (calc + d <= position){
				
				calc += d;
				newNode++;
			}else{
				break;
			}
			
		}
		
		// Set current node
		networkCurrentNode = newNode;
		
		// Get distance of the remainder and set it
		pathCurrentPos = position-calc;
		
		//Update Position
		transform.position = GetCurrentPosition();
	}
	
	//=======================================================
	
	
	void FixedUpdate () {
		if (network.snakeBoss == this){
			
			// Node transform before moving, compared afterwards to detect a node or path change.
			Transform t0 = network.GetNodeTransform(networkCurrentNode);
			
			UpdateNetworkPosition();
			for (int i=0; i<children.Length; i++){
				// Each child trails the head by a fixed path distance; child i sits
				// childDistance*(i+1) behind.
				children[i].networkCurrentPos = networkCurrentPos - childDistance*(i+1);
				children[i].UpdateNetworkPosition();
			}
			
			// Remove first node if networkCurrentPos greater than node distance + body distance
			if (network.GetNetworkSize() > 2){
				float currentNodeDist = network.GetDistanceToNextNode(0);
				if (networkCurrentPos - children.Length*childDistance> currentNodeDist){
					network.RemoveFirstNode();
				}
			}
			
			Transform t1 = network.GetNodeTransform(networkCurrentNode);
			if (t0 != t1){
				lastNodeUpdate = Time.time;
				
				// A different parent means the new node belongs to another path object.
				if (t0.parent != t1.parent){
					lastPathUpdate = Time.time;
				}
				
				// Landing on a path's first child also counts as a path change.
				if (t1 == t1.parent.GetChild(0)){
					lastPathUpdate = Time.time;
				}
				
			}
		}
		
		
		
		
		
		
		UpdateForwardDir();
	}
	
	public int GetCurrentNode(){
		return networkCurrentNode;
	}
	
}
