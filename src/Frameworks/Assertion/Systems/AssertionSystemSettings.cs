/*
 * Serializable settings class with no fields.
 */
using System;

namespace Zaltanix.Frameworks.Assertion.Systems
{
    [Serializable]
    public class AssertionSystemSettings
    {
    }
}
