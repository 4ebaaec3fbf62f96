namespace AppServerGateway.Tests
{
    using System;
    using Xunit;

    public class MidasTests : ServerTest
    {
        /// <summary>
        /// One field serves as OwnerData for every call and, in the first test, also as the Params
        /// argument.
        /// </summary>
        private object ownerData = "";

        public MidasTests()
        {
            this.Login();
        }

        [Fact]
        public void AppliedUpdatesComeBackAsRecordsAndProviderNames()
        {
            int count;
            Assert.Same(DBNull.Value, this.proxy.AS_ApplyUpdates("empleados", "delta", 0, out count, ref this.ownerData));
            Assert.Equal(0, count);
            Assert.Equal("delta", this.proxy.AS_GetRecords("empleados", -1, out count, 0, "", ref this.ownerData, ref this.ownerData));
            // Both the stored updates and the saved parameters hold only empleados, so their union
            // is that single name.
            Assert.Equal("empleados", this.proxy.AS_GetProviderNames());
        }

        [Fact]
        public void GetRecordsWrapsParamsAndResetsThem()
        {
            int count;
            object parameters = 5;
            // A bare 5 reaches the server as a one-item array, giving provider:command(5).
            Assert.Equal("cargos:select(5)", this.proxy.AS_GetRecords("cargos", -1, out count, 0, "select", ref parameters, ref this.ownerData));
            Assert.Equal("", parameters);
            parameters = DBNull.Value;
            // DBNull gives no parameter text and a null command adds nothing, so the result is
            // cargos:().
            Assert.Equal("cargos:()", this.proxy.AS_GetRecords("cargos", -1, out count, 0, null, ref parameters, ref this.ownerData));
            parameters = new object[] { 1, 2 };
            Assert.Equal("cargos:select(1,2)", this.proxy.AS_GetRecords("cargos", -1, out count, 0, "select", ref parameters, ref this.ownerData));
            // AS_GetParams reads back the Params that the last AS_GetRecords stored for cargos.
            Assert.Equal("1,2", this.proxy.AS_GetParams("cargos", ref this.ownerData));
        }

        [Fact]
        public void DataRequestSendsAnEmptyStringForDBNull()
        {
            Assert.Equal("cargos:a", this.proxy.AS_DataRequest("cargos", new object[] { "a" }));
            // DBNull leaves nothing after the colon.
            Assert.Equal("cargos:", this.proxy.AS_DataRequest("cargos", DBNull.Value));
        }

        [Fact]
        public void ExecuteAndRowRequestReachTheProvider()
        {
            object parameters = "";
            this.proxy.AS_Execute("cargos", "delete", ref parameters, ref this.ownerData);
            // The server's assignment to OwnerData comes back through the ref argument.
            Assert.Equal("cargos:delete", this.ownerData);
            Assert.Equal("cargos:1:fila", this.proxy.AS_RowRequest("cargos", "fila", 1, ref this.ownerData));
        }
    }
}
