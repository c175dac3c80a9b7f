/*
 * A station that asks for one item and uses up whatever a player delivers. RequireItem stores the
 * wanted index in the child Inventary; Interact compares a delivery with it and starts a timed
 * animation, FadeOut for a match or Destroy otherwise, stretched to last times[item] seconds. The
 * request is cleared only when a matching item finishes, so a wrong delivery leaves it standing.
 * While either animation runs, deliveries are refused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemConsumer : MonoBehaviour
{
    public Sprite[] itens_sprites;
    public float[] times;
    private SpriteRenderer sprite_render;
    private Animator anim;
    private Inventary inventario;

    private bool consuming;

    // Start is called before the first frame update
    void Start()
    {
        
        anim = this.GetComponentInChildren<Animator>();
        sprite_render = anim.GetComponent<SpriteRenderer>();
        inventario = this.GetComponentInChildren<Inventary>();
        consuming = false;
    }

    /// <summary>
    /// Returns -1 once an item is delivered: it is used up whether it matches or not. An ignored
    /// delivery hands the item back.
    /// </summary>
    public int Interact(int item_index){
        // Nothing to hand over, nothing requested, or an animation still running: the item goes
        // back unchanged.
        if(item_index != -1 && inventario.HasItem() &&!consuming){
            if(item_index == inventario.GetItem()){
                StartCoroutine(ConsumeItem(item_index));
                Debug.Log("Item correct delivered");
            }
            else{
                StartCoroutine(DestroyItem(item_index));
                Debug.Log("Item wrong delivered");
            }
            return -1;
        }
        return item_index;
    }

    public void RequireItem(int item_index){
        inventario.DropItem(item_index);
    }

    private IEnumerator ConsumeItem(int item_index) {
        Debug.Log("Consuming item " + item_index);
        consuming = true;
        sprite_render.sprite = itens_sprites[item_index];
        sprite_render.enabled = true;
        // A speed of 1/t stretches the clip by t; for t = 2 the speed is 0.5, so the clip plays
        // twice as long.
        anim.speed = 1 / times[item_index];
        anim.Play("FadeOut");
        yield return new WaitForSeconds(times[item_index]);
        anim.speed = 1;
        sprite_render.enabled = false;
        consuming = false;
        // The request is cleared only here, at the end, so DemandController counts this consumer
        // as busy until consumption finishes.
        inventario.TakeItem();
        Debug.Log("Item " + item_index +" consumed");
    }

    private IEnumerator DestroyItem(int item_index){
        Debug.Log("Destroying item " + item_index);
        consuming = true;
        sprite_render.sprite = itens_sprites[item_index];
        sprite_render.enabled = true;
        anim.speed = 1 / times[item_index];
        anim.Play("Destroy");
        yield return new WaitForSeconds(times[item_index]);
        anim.speed = 1;
        sprite_render.enabled = false;
        consuming = false;
        Debug.Log("Item " + item_index + " destroyed");
    }

}
