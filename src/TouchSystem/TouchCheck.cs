/*
 * Lists the states a touch check can report, from None through Relase.
 */
using UnityEngine;
namespace TouchSystem{ 
	public enum TouchCheck{None,Press,Check,Relase}
}
