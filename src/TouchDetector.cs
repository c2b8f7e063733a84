/*
 * Turns swipes into GameManager.Instance.Move calls, measured from a touch's start point to its
 * current point: 0 for up, 1 for right, 2 for down and 3 for left, since screen y grows upward.
 */
using UnityEngine;

public class TouchDetector : MonoBehaviour {

    Vector2 fp; //firstPoint
    Vector2 lp; //secondPoint
    bool moved;

    // Update is called once per frame
    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                // A new touch resets both points, so each swipe is measured from where it began.
                fp = touch.position; 
                lp = touch.position; 
            }
            if (touch.phase == TouchPhase.Moved)
            {
                lp = touch.position;

                	// At most one move per touch, once it passes 80 pixels. moved resets on Ended
                	// or Canceled, and all touches share fp, lp and moved.
                	if (!moved)
                	{
                    	// For example, from (100, 100) to (10, 140), the x change of 90 beats 40,
                    	// and fp.x - lp.x = 90 > 80 gives Move(3).
                    	if (IsHorizontal(fp, lp))
                    	{
                        	if (fp.x - lp.x > 80f)
                        	{
                            	GameManager.Instance.Move(3);
                            	moved = true;
                        	}
                        	else if (fp.x - lp.x < -80f)
                        	{
                        	    GameManager.Instance.Move(1);
                            	moved = true;
                        	}
                    	}
                     	else if (fp.y - lp.y < -80f)
                     	{
                			GameManager.Instance.Move(0);
                			moved = true;
                     	}
                    	else if (fp.y - lp.y > 80f)
                    	{	
                    		GameManager.Instance.Move(2);
                    		moved = true;
                    	}
                	}

            }
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
               moved = false;
            }

        }
    }


    // True = Horizontal
    // False = Vertical
    public bool IsHorizontal(Vector2 fp, Vector2 lp)
    {
        // Equal changes on both axes count as vertical.
        if (Mathf.Abs(fp.x - lp.x) > Mathf.Abs(fp.y - lp.y))
            return true;
        return false;
    }
}
