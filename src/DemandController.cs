/*
 * Drives the game's pace. A coroutine started in Start places item requests on consumers, first at
 * 5, 20, 35 and 45 seconds, then from 55 seconds every 8 seconds with a one-in-three chance of a
 * second request. Each request goes to a consumer whose inventory is empty and asks for an item
 * index different from that consumer's own index. When no consumer is free at request time, the
 * game ends through the menu controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemandController : MonoBehaviour
{
    public ItemConsumer[] item_consumers;
    private List<Inventary> inventary_consumers = new List<Inventary>();
    public MenuController menu_controller;

    void Start()
    {
        // The coroutine's first step is a 5 second wait, so the list filled just below is ready
        // before the first request.
        StartCoroutine(ManageDemands());
        foreach(ItemConsumer i in item_consumers){
            inventary_consumers.Add(i.GetComponentInChildren<Inventary>());
        }
    }

    private IEnumerator ManageDemands(){
        yield return new WaitForSeconds(5);
        CreateDemand();
        yield return new WaitForSeconds(15);
        CreateDemand();
        yield return new WaitForSeconds(15);
        CreateDemand();
        yield return new WaitForSeconds(10);
        CreateDemand();
        yield return new WaitForSeconds(10);
        while(true){
            CreateDemand();
            // Range(0,3) yields 0, 1 or 2, so the extra request has a one-in-three chance, and
            // only when two consumers are free, so both requests find a place.
            if(Random.Range(0,3) == 1 && HasAvaliable(2))
                CreateDemand();
            yield return new WaitForSeconds(8);
        }
    }

    private void CreateDemand(){
        if(!HasAvaliable(1)){
            GameOver();
            return;
        }
        Debug.Log("Creating demand");
        int new_demand = Random.Range(0, item_consumers.Length);
        // This loop ends only because the check above guarantees at least one consumer without an
        // item.
        while(inventary_consumers[new_demand].HasItem()){
            new_demand = Random.Range(0, item_consumers.Length);
        }
        int new_item = Random.Range(0, item_consumers.Length);
        // Needs at least two consumers, or no index other than new_demand exists.
        while(new_item == new_demand){
            new_item = Random.Range(0, item_consumers.Length);
        }
        item_consumers[new_demand].RequireItem(new_item);
        Debug.Log("Demand created in consumer "+ new_demand + " of item " + new_item);
    }

    private bool HasAvaliable(int qtd_needed){
        int avaliable = 0;
        foreach(Inventary i in inventary_consumers){
            if(!i.HasItem()){
                avaliable++;
            }
        }
        return avaliable >= qtd_needed;
    }

    private void GameOver(){
        Debug.Log("GAME OVER");
        menu_controller.GameOver();
        return;
    }
        
}
