using UnityEngine;

namespace Pathfinding {
	
	/** Implemented using arrays instead of lists to get as optimal code as possible */
	public interface INavmesh {
		/// <summary>
		/// Plain arrays, as noted above; the setters let callers replace the whole array at once.
		/// </summary>
		Int3[] vertices { get;set; }
		BBTree bbTree { get;set; }
	}
	
	/** Very fast interface for point/linecast checks on graphs. \astarpro */
	public interface IRaycastableGraph {
		/** Returns if the graph has hit anything when going from start to end world it does it's calculations linearly.\astarpro */
		bool Linecast (Vector3 start, Vector3 end);
		
		/** Returns if the graph has hit anything when going from start to end world it does it's calculations linearly.\astarpro */
		bool Linecast (Vector3 start, Vector3 end, Node hint);
		
		/** Returns a hit object of the graph has hit anything when going from start to end world it does it's calculations linearly.\astarpro */
		bool Linecast (Vector3 start, Vector3 end, Node hint, out GraphHitInfo hit);
	}

	/** Interface for serializing things */
	public interface ISerializableObject {

		/** Serialization part of the object. Called after the base serializer method */
		void SerializeSettings (AstarSerializer serializer);
		
		/// <summary>
		/// Counterpart to SerializeSettings; the two must stay symmetric so saved settings load
		/// back.
		/// </summary>
		void DeSerializeSettings (AstarSerializer serializer);
	}

	/** Extension of the ISerializableObject interface to be able to serialize things as they are needed by the NavGraph inspector */
	public interface ISerializableGraphEditor {
		/** Serialization part of the object. Called before the base serializer method */
		void SerializeSettings (NavGraph target, AstarSerializer serializer);
		
		/// <summary>
		/// Editor-side counterpart; target is the graph whose settings are being read.
		/// </summary>
		void DeSerializeSettings (NavGraph target, AstarSerializer serializer);
	}

	/** Interface for all graphs which can be updated by area.
	  * \see GraphUpdateScene
	  *
	  * \astarpro
	  */
	public interface IUpdatableGraph {
		
		/// <summary>
		/// Implementers decide what part of the graph the GraphUpdateObject covers.
		/// </summary>
		void UpdateArea (GraphUpdateObject o);
	}
}
