/*
 * A UI Graphic that builds an empty mesh and never marks itself dirty, so it draws nothing.
 */
using UnityEngine.UI;

public class NoneDrawingGraphic : Graphic 
{
    public override void SetMaterialDirty() { return; }

    public override void SetVerticesDirty() { return; }

    protected override void OnPopulateMesh(VertexHelper vertexHelper)
    {
        vertexHelper.Clear();
        return;
    }
}
