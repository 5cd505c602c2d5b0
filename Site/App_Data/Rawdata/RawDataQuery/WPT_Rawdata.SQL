SELECT d.ID, LPAD(HEX(d.NodeID), 4, '0') AS NodeID, n.NodeName, d.AmbientTemp, d.SetTemp, d.CreatedTime
FROM WPT_NodeData d LEFT JOIN WPT_Nodes n ON n.ID = d.NodeID
ORDER BY d.CreatedTime DESC, d.ID DESC
LIMIT 1000;
