/*
 * Holds two integer index lists, x and y, that start empty.
 */
using System.Collections.Generic;

public class Traversals
{
    public List<int> x = new List<int>();
    public List<int> y = new List<int>();
}
