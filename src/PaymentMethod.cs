using System;

using UnityEngine;

/// <summary>
/// Contract with one method that takes an untyped object and reports success as a bool.
/// </summary>
public interface PaymentMethod{
	
	bool Transaction(System.Object o);
}
