/*
 * An empty component with no fields or methods.
 */
using UnityEngine;
using ElbeMex;


namespace ElbeMex.Graph
{
    public class Graph : MonoBehaviour
    {

      
    }
}
