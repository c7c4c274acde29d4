/*
 * Callback types taking no argument or one argument and returning nothing.
 */
using UnityEngine;

public delegate void TDelegate( ); 
public delegate void TDelegate<T>( T t ) ; 
