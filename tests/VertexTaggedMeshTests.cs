/*
 * Builds two meshes under one root, runs the processor, and checks that the second mesh's Tag
 * holds its positions, normals and index-0 texture coordinates in vertex order, plus its indices.
 */
using GameUtils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using VertexTaggedMeshProcessor;
using Xunit;

public class VertexTaggedMeshTests
{
  [Fact]
  public void TagsEachMeshWithItsPositionsNormalsTextureCoordinatesAndIndices()
  {
    var root = new NodeContent();
    for (var m = 0; m < 2; m++)
    {
      // Mesh m starts both its indices and its first position with m, so mesh 1 expects indices 1,
      // 1, 0 and a first position of (1, 2, 3).
      var mesh = new MeshContent { Indices = { m, 1, 0 } };
      mesh.Channels.Add((VertexElementUsage.Position, 0, new[] { new Vector3(m, 2, 3), new Vector3(4, 5, 6) }));
      mesh.Channels.Add((VertexElementUsage.Color, 0, new[] { Color.Red, Color.Blue }));
      // The colour channel and texture coordinate index 1 are decoys that the expected vertices
      // leave out.
      mesh.Channels.Add((VertexElementUsage.TextureCoordinate, 1, new[] { new Vector2(7, 8), new Vector2(9, 10) }));
      mesh.Channels.Add((VertexElementUsage.Normal, 0, new[] { new Vector3(11, 12, 13), new Vector3(14, 15, 16) }));
      mesh.Channels.Add((VertexElementUsage.TextureCoordinate, 0, new[] { new Vector2(17, 18), new Vector2(19, 20) }));
      root.Children.Add(mesh);
    }

    // The root is no MeshContent, so Meshes[1] is the second child.
    var data = (ModelVertexData)new VertexTaggedMesh().Process(root, new ContentProcessorContext()).Meshes[1].Tag;

    Assert.Equal(new[]
    {
      new VertexPositionNormalTexture(new Vector3(1, 2, 3), new Vector3(11, 12, 13), new Vector2(17, 18)),
      new VertexPositionNormalTexture(new Vector3(4, 5, 6), new Vector3(14, 15, 16), new Vector2(19, 20)),
    }, data.Vertices);
    Assert.Equal(new[] { 1, 1, 0 }, data.Indices);
  }
}
