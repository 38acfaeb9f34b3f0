using UnityEngine;
using System.Collections.Generic;

public class BonusItem : MonoBehaviour {

    /// <summary>
    /// Indicates the type for the bonus item.
    /// </summary>
    public int bonusType = 1;

    /// <summary>
    /// Indicates the score that will be added to the score value after collection.
    /// </summary>
    public int bonusPoints = 100;

    /// <summary>
    /// This procedure is be overloaded to initialize the Bonus item.
    /// </summary>
    void Start () {
	    
        //Get timer logic reference
        GameObject scriptsGameObject = GameObject.Find("Scripts");
        timerLogic = scriptsGameObject.GetComponent<TimerLogic>();
        
        //Change color to mark it as yet inactive
        gameObject.GetComponent<SpriteRenderer>().color = inactiveColor;
		SetAlpha(timerLogic.alphaValue);
    }
    
	/// <summary>
    /// This procedure triggers events when the second collider enters a given trigger of the bonus item.
	/// </summary>
	/// <param name="other">The second collider that entered the trigger of the bonus item.</param>
	void OnTriggerEnter2D(Collider2D other) {
        
        if(timerLogic.ignoreTriggerEvents == false){
            
            //Add to list
            colliderList.Add(other);
            
            //Check if first trigger
            if(triggerCounter == 0){
                
                //Check for special items event
                if(bonusType == 0){
	                timerLogic.OnBonusItemEvent(true);
	            }
	            
                //Change color to mark it as now activated
	            gameObject.GetComponent<SpriteRenderer>().color = activeColor;
				SetAlpha(timerLogic.alphaValue);
	        
            } 
            //Raise trigger counter
            triggerCounter++;
        }
    }



    /// <summary>
    /// This procedure triggers events when the second collider exits a given trigger of the bonus item.
    /// </summary>
    /// <param name="other">The second collider that exited the trigger of the bonus item.</param>
    void OnTriggerExit2D(Collider2D other) {
        
		//Exit if collider has already been removed
		if(colliderList.Contains(other) == false){
			return;
		}


        //Remove from list
		if(other != null){
            colliderList.Remove(other);
		}


        //Lower trigger counter
        triggerCounter--;
        
        if(triggerCounter == 0){
            
            //Check for special items event
            if(bonusType == 0){
                timerLogic.OnBonusItemEvent(false);
            }
            
            //Change color to mark it as now inactive
            gameObject.GetComponent<SpriteRenderer>().color = inactiveColor;
			SetAlpha(timerLogic.alphaValue);
        }
        
    }
    
    public void CheckForBlockDeletions(){
        
        //Remove block if broken colliders are in the list
        List<Collider2D> looseColliderList = new List<Collider2D>();

		for(int i = 0;i < colliderList.Count;i++){
		    if(colliderList[i] == null){
		        looseColliderList.Add(colliderList[i]);
		
                //Lower trigger counter
                triggerCounter--;
                
                if(triggerCounter == 0){
                    
                    //Check for special items event
                    if(bonusType == 0){
                        timerLogic.OnBonusItemEvent(false);
                    }
                    
                    //Change color to mark it as now inactive
                    gameObject.GetComponent<SpriteRenderer>().color = inactiveColor;
					SetAlpha(timerLogic.alphaValue);
                }
		    }
		}
		
		//Remove null elements
		for(int i = 0;i < looseColliderList.Count;i++){
		    colliderList.Remove(looseColliderList[i]);
		}
    }
    
    public int CheckForBonusItemDestruction(){
        
        //Indicate current bonus points
        int pointCount = 0;
        
        //Check if bonus item has been covered
        if(triggerCounter > 0){
            
            //Add bonus item score
            pointCount += bonusPoints;
            
            //Check type for right effect
            switch(bonusType){
                
                case 0:
                    
                    //Check for special item bonus item in TimerLogic
                    
                    break;
                
                case 1:
                    
                    print("Currency item collected!");
                    
                    //Add currency item successfully
                    timerLogic.RaiseCurrencyCount(1);
                
                    break;
                
                case 2:
                
                    //Add special item successfully
                    timerLogic.RaiseSpecialItemsCount(1);
                
                    break;
                
            }
            
            //Remove bonus item
            timerLogic.bonusItemList.Remove(gameObject);
            Destroy(gameObject);
        }
        
        //Return point count
        return pointCount;
    }
    
    public void SetAlpha(float alphaValue){
        
        //Change alpha color for bonus item
        SpriteRenderer spriteRenderer = this.GetComponent<SpriteRenderer>();
        
        Color color = spriteRenderer.color;
		color.a = alphaValue;
        spriteRenderer.color = color;
    }
    
    public Color activeColor;
    public Color inactiveColor;
    TimerLogic timerLogic;
    int triggerCounter = 0;
    List<Collider2D> colliderList = new List<Collider2D>();
}
