/*
 * Orders registered sort points from highest to lowest z and, for points marked dynamic, rewrites
 * their y so it lies between their neighbours in that order. Each SortPoint adds itself to the
 * lazily created SortPointManager singleton in Start. Static points cache their position there
 * once, while dynamic ones read their transform on every access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SortPoint : MonoBehaviour, IComparable {
	public Vector3 offset;
	public bool dynamic;
	
	private Transform owner;
	private Vector3 cache;
	
	void Awake(){
		owner = transform;
	}
	
	void Start(){
		SortPointManager.instance.sortPoints.Add(this);
		
		if(!dynamic){
			cache = owner.position + offset;
		}
	}	
	
	public Vector3 Position{
		get{
			if(dynamic && owner){
				cache = owner.position + offset;
			}	
			return cache;
		}
	}
	
	public float Depth{			
		get{
			if(dynamic && owner){
				return owner.position.y;
			}
			return cache.y;
		}
		set{
			if(dynamic){
				Vector3 v = owner.position;
				v.y = value;
                owner.position = v;
                
			}
		}
	}
	
	void OnDrawGizmosSelected(){
		// Assigns owner here so Position can read the transform when the gizmo is drawn in the
		// editor.
		owner = transform;
		
		Gizmos.color = Color.red;		
		Gizmos.DrawSphere(Position, 5);
	}
	
	/// <summary>
	/// Reverses the usual order so larger z sorts first.
	/// </summary>
	public int CompareTo(System.Object obj){
		SortPoint us = this;
		SortPoint them = (SortPoint)obj;
		if(us.Position.z == them.Position.z){
			return 0;
		}else if (us.Position.z > them.Position.z){
			return -1;
		}else{
			return 1;
		}
	}
}

public class SortPointManager {
	
	private static SortPointManager _instance;
		
	public List<SortPoint> sortPoints = new List<SortPoint>(32);	
	
	public static SortPointManager instance{
		get{
			if (_instance == null)
			{
				_instance = new SortPointManager();
			}
			
			return _instance;			
		}
	}	
	
	public void Reset(){
		sortPoints.Clear();
	}
	
	public void RemoveSortPoint(SortPoint sortPoint){
		sortPoints.Remove(sortPoint);
	}
	
	/// <summary>
	/// Depths are written in list order, so a middle point averages its already-updated predecessor
	/// with the neighbour after it; for example 10 and 20 give 15. The first and last points sit 5
	/// below or above their one neighbour.
	/// </summary>
	public void Sort(){
		sortPoints.Sort();
		
		SortPoint sortPoint;
		int count = sortPoints.Count;
		bool okayToSort = count > 1;
		for(int i = 0; i < count; i++){
			sortPoint = sortPoints[i];
			if(sortPoint.dynamic && okayToSort){
				//we can't set just the Z since the EZAnimations will override us
				if(i == 0){
					sortPoint.Depth = sortPoints[i+1].Depth - 5;
				}else if(i == count - 1){
					sortPoint.Depth = sortPoints[i-1].Depth + 5;
				} else {
					sortPoint.Depth = (sortPoints[i-1].Depth + sortPoints[i+1].Depth) / 2;
				}
			}
		}
	}
}
