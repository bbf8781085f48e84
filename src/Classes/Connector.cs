/*
 * Holds a connector's id, name, connection type, multicompany flag and optional parent connector,
 * so connectors can form a chain. The two- and three-argument constructors leave Type at Sql, the
 * enum's first value, and Multicompany false.
 */
namespace SmartView.Classes
{
    internal class Connector
    {
        public enum ConnectionType { Sql, WebService };

        public int ConnectorId { get; set; }

        public string ConnectorName { get; set; }

        /// <summary>
        /// Null unless it is set or passed to the three-argument constructor.
        /// </summary>
        public Connector ParentConnector { get; set; }

        public ConnectionType Type { get; set; }

        public bool Multicompany { get; set; }

        public Connector()
        {
        }

        public Connector(int connectorId, string connectorName)
        {
            ConnectorId = connectorId;
            ConnectorName = connectorName;
        }

        public Connector(int connectorId, string connectorName, Connector parentConnector)
        {
            ConnectorId = connectorId;
            ConnectorName = connectorName;
            ParentConnector = parentConnector;
        }
    }
}
