/*
 * Pairs a vertex array with an index array; the constructor stores both arrays as given, without
 * copying.
 */
using Microsoft.Xna.Framework.Graphics;

namespace GameUtils
{
  public class ModelVertexData
  {
    public VertexPositionNormalTexture[] Vertices;
    public int[] Indices;

    public ModelVertexData(VertexPositionNormalTexture[] vertices, int[] indices)
    {
      Vertices = vertices;
      Indices = indices;
    }
  }
}
