/*
 * Moves a player from per-player input axes and lets it exchange items with the nearest spawner or
 * consumer. Axis and button names get playerNumber appended, so each player reads its own input
 * set. On interaction the held item is taken out of the player's Inventary and passed to the
 * target's Interact, and whatever comes back is dropped in again, with -1 leaving the hands empty.
 */
using UnityEngine;

public class PlayerContrroler : MonoBehaviour
{

    public int playerNumber;
    public float velocidade = 5f;
    public float interaction_radios = 2.5f;
    private Rigidbody2D rb;
    private Inventary inventary;
    // Start is called before the first frame update
    void Start()
    {
        inventary = this.GetComponentInChildren<Inventary>();
        rb = GetComponent<Rigidbody2D>();
    }

    private Vector2 movement;
    // Update is called once per frame
    void Update()
    {
        Vector3 moveInput = new Vector3(Input.GetAxis("Horizontal"+playerNumber), Input.GetAxis("Vertical"+playerNumber), 0);
        rb.velocity = new Vector2(moveInput.x*velocidade, moveInput.y*velocidade);
        // GetButton is true on every frame the button is held, so Interact runs on each of those
        // frames.
        if(Input.GetButton("Submit"+playerNumber))
            Interact();

        
    }

    void Interact(){
        Debug.Log("Player "+ playerNumber + " want to interact");
        Collider2D to_interact = FindNearestObject();
        if(to_interact == null)
            return;
        int item = inventary.TakeItem();
        if(to_interact.CompareTag("ItemSpawner")){
            item = to_interact.GetComponent<ItemSpawner>().Interact(item);
        }
        else if(to_interact.CompareTag("ItemConsumer")){
            item = to_interact.GetComponent<ItemConsumer>().Interact(item);
        }
        else if(to_interact.CompareTag("ItemContainer")){

        }
        inventary.DropItem(item);
    }
    Collider2D FindNearestObject(){

    Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, interaction_radios);
    Collider2D closest = null;
    float minDist = Mathf.Infinity;
    for (int i=0; i<colliders.Length; i++)
    {
        // Squared distance avoids a square root and keeps the same ordering.
        float dist = (transform.position - colliders[i].transform.position).sqrMagnitude;
        if (dist < minDist) {
            // Only spawners and consumers count; any other collider in range is skipped.
            if(colliders[i].CompareTag("ItemConsumer") || colliders[i].CompareTag("ItemSpawner")){
                minDist = dist;
                closest = colliders[i];
            }
        }
    }
    if(closest == null)
        Debug.Log("Nothing is touching player");
    else 
        Debug.Log("Nearest object is " + closest.name);
    return closest; 
}
}
