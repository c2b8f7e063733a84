/*
 * Holds one board coordinate pair; omitted arguments default to 0.
 */
using UnityEngine;

public class Cell {

    public int x;
    public int y;

    public Cell(int x = 0, int y = 0)
    {
        this.x = x;
        this.y = y;
    }

	void Start ()
    {
		
	}

	void Update ()
    {
		
	}


}
