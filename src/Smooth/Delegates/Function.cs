/*
 * Result-returning delegates taking zero to three contravariant inputs; the result type R is
 * covariant.
 */
namespace Smooth.Delegates
{
	public delegate R DelegateFunc<out R>();
	public delegate R DelegateFunc<in T1, out R>(T1 _1);
	public delegate R DelegateFunc<in T1, in T2, out R>(T1 _1, T2 _2);
	public delegate R DelegateFunc<in T1, in T2, in T3, out R>(T1 _1, T2 _2, T3 _3);
}
