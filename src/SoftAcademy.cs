/*
 * Academy subclass with no members of its own.
 */
using UnityEngine;
using MLAgents;

public class SoftAcademy : Academy 
{
 


}
