/*
 * A source of one fixed item index. An empty-handed player either picks up a finished item from
 * the child Inventary or, if none is there and none is in progress, starts a slide-up animation
 * with a sound; after time seconds the item lands in the Inventary, waiting for the next pickup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
    public Sprite item_sprite;
    public int item_index;
    public float time;
    private SpriteRenderer sprite_render;
    private Animator anim;
    private Inventary inventario;

    private bool generating;

    public AudioSource cons;

    // Start is called before the first frame update
    void Start()
    {
        sprite_render = this.GetComponentInChildren<SpriteRenderer>();
        anim = this.GetComponentInChildren<Animator>();
        inventario = this.GetComponentInChildren<Inventary>();
        sprite_render.sprite = item_sprite;
        generating = false;
    }


    public int Interact(int item_index){
        if(item_index == -1){
            if(inventario.HasItem()){
                return inventario.TakeItem();
            }
            else if(!generating){
                StartCoroutine(GenerateItem());
            }
        }
        // A player holding an item, or one interacting while generation runs, gets the same value
        // back, so nothing changes hands.
        return item_index;
    }

    private IEnumerator GenerateItem() {
        Debug.Log("Creating item " + item_index);
        cons.Play();
        generating = true;
        sprite_render.enabled = true;
        anim.speed = 1 / time;
        anim.Play("SlideUp");
        yield return new WaitForSeconds(time);
        anim.speed = 1;
        generating = false;
        Debug.Log("Item " + item_index + " created");
        inventario.DropItem(item_index);
        sprite_render.enabled = false;
    }
}
