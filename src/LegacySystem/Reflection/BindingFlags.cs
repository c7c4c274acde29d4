/*
 * Declares reflection lookup options as a [Flags] enum in its own namespace, reusing the member
 * names of System.Reflection.BindingFlags.
 */
using System;
using System.Diagnostics.CodeAnalysis;



namespace LegacySystem.Reflection {
[Flags]
public enum BindingFlags {
  Default = 0x0000,
  Public = 0x0001,
  Instance = 0x0002,
  InvokeMethod = 0x0004,
  NonPublic = 0x0008,
  Static = 0x0010,
  FlattenHierarchy = 0x0020,
  DeclaredOnly = 0x0040,
  }
}
