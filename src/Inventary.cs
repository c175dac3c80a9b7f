/*
 * Holds at most one item index for its owner and shows that item's sprite while held; -1 stands
 * for no item, both as TakeItem's return and as DropItem's input.
 */
using UnityEngine;

public class Inventary : MonoBehaviour
{
    public Sprite[] itens_sprites;
    private int item_index;
    private bool has_item;
    private SpriteRenderer sprite_render;

    // Start is called before the first frame update
    void Start()
    {
        has_item = false;
        sprite_render = GetComponent<SpriteRenderer>();
        sprite_render.enabled = false;
    }

    public int TakeItem(){
        if(!has_item) return -1;
        has_item = false;
        RenderItem();
        // item_index is not cleared, so GetItem still returns the last item after a take.
        return item_index;
    }

    public void DropItem(int item_index){
        if(item_index == -1) return;
        has_item = true;
        this.item_index = item_index;
        RenderItem();
    }

    public int GetItem(){
        return this.item_index;
    }

    public bool HasItem(){
        return this.has_item;
    }

    private void RenderItem(){
        if(!has_item){
            sprite_render.enabled = false;
            return;
        }
        // item_index must be a valid position in itens_sprites.
        sprite_render.sprite = itens_sprites[item_index];
        sprite_render.enabled = true;
    }
}
