using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Needs a LineRenderer on the same object; Awake caches it and Build and Clear use it without a
/// null check.
/// </summary>
[RequireComponent (typeof(LineRenderer))]
public class PlayerQueueRenderer : MonoBehaviour {

    private LineRenderer lineRenderer;
    private Player player;
    
    public string buttonPrefabName = "player-queue-remover-button";
    public float buildRate = 0.25f;
    public float lineYPosition = 120.0f;
    public float buttonYPosition = 122.0f;
    private List<RemoveFromQueueButton> buttons = new List<RemoveFromQueueButton>(12);
    private Vector3 buttonHideHome = new Vector3(-10000.0f, -10000.0f, -10000.0f);
    
    private void Awake() {
        lineRenderer = GetComponent<LineRenderer>();
    }
    
    /// <summary>
    /// Makes queueSize - 1 remove buttons, parked off screen, then draws at once and redraws every
    /// buildRate seconds.
    /// </summary>
    public void Generate(Player player) {
        this.player = player;
        PrefabManager manager = PrefabManager.instance;
        
        // Build gives a button to the item at queue index i-1 for every vertex i above 1, so this
        // count supposes the queue never holds more than queueSize items.
        for(int i = 0 ; i < player.queueSize - 1 ; ++i) {
            GameObject prefab = manager.Find(buttonPrefabName);
            GameObject gobj = Instantiate(prefab, buttonHideHome, Quaternion.identity) as GameObject;
            RemoveFromQueueButton button = gobj.GetComponent<RemoveFromQueueButton>();
            button.player = player;
            button.queueRenderer = this;
            buttons.Add(button);
        }
        
        Build();
        
        InvokeRepeating("Build", buildRate, buildRate);
    }
    
    /// <summary>
    /// With destroy false the buttons stay alive; after player is cleared Build and Update draw
    /// nothing.
    /// </summary>
    public void Clear(bool destroy) {
        player = null;
        if(destroy) {
            Destroy(gameObject);
            foreach(RemoveFromQueueButton button in buttons) {
                Destroy(button.gameObject);
            }
        } else {
            lineRenderer.SetVertexCount(0);
        }
    }

    /// <summary>
    /// Vertex 0 follows the player every frame, while the rest only move on each Build.
    /// </summary>
    private void Update() {
        // keep the first position
        if(player && player.Queue.Count > 0) {
            Vector3 pos = player.transform.position;
            pos.y = lineYPosition;
            lineRenderer.SetPosition(0, pos);
        }
    }
    
    /// <summary>
    /// Vertex 0 is the player and vertex i is queue item i-1. Buttons start at vertex 2, so the
    /// first queued item never gets one. With 3 items: 4 vertices, and buttons 0 and 1 mark items 1
    /// and 2 at vertices 2 and 3.
    /// </summary>
    public void Build() {
        if(player) {
            // Park every button first so ones left over from a longer queue don't stay on screen.
            foreach(RemoveFromQueueButton button in buttons) {
                button.transform.position = buttonHideHome;
            }
        
            List<GameObject> items = player.Queue;
            int numItems = items.Count;
            lineRenderer.SetVertexCount(numItems + 1);
            
            for(int i = 0 ; i < numItems + 1 ; ++i) {
                Vector3 pos = (i == 0 ? player.transform.position : items[i-1].transform.position);
                pos.y = lineYPosition;
                lineRenderer.SetPosition(i, pos);
                
                if(i > 1) {
                    RemoveFromQueueButton button = buttons[i-2];
                    button.queuedObject = items[i-1];
                    pos.y = buttonYPosition;
                    button.transform.position = pos;
                }
            }
        }
    }
}
