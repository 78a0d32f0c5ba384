using System;
using Xunit;

/// <summary>Every test class runs in this one collection; when it ends, the temp folder of the run goes.</summary>
[CollectionDefinition("Host")]
public class HostCollection : ICollectionFixture<HostCollection.Temp>
{
    public class Temp : IDisposable
    {
        public void Dispose() { Host.Clean(); }
    }
}
