// Replacement for the outside GrayscaleEffect library (a shader effect that desaturates an element),
// which NuGet does not serve here. No shader compiler is at hand, so the ps_2_0 pixel shader is
// written out below as its bytecode tokens, with the assembly listing beside them. It mixes each
// pixel's colour with its gray value: DesaturationFactor 1 keeps the colour, 0 makes it gray.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace GrayscaleEffect
{
    public class GrayscaleEffect : ShaderEffect
    {
        public static readonly DependencyProperty InputProperty =
            RegisterPixelShaderSamplerProperty("Input", typeof(GrayscaleEffect), 0);

        public static readonly DependencyProperty DesaturationFactorProperty =
            DependencyProperty.Register("DesaturationFactor", typeof(double), typeof(GrayscaleEffect), new UIPropertyMetadata(0.0, PixelShaderConstantCallback(0)));

        private static readonly uint[] ShaderTokens =
        {
            0xFFFF0200,                                         // ps_2_0
            0x05000051, 0xA00F0001, Bits(0.30f), Bits(0.59f), Bits(0.11f), Bits(0f), // def c1, 0.30, 0.59, 0.11, 0
            0x0200001F, 0x80000000, 0xB0030000,                 // dcl t0.xy
            0x0200001F, 0x90000000, 0xA00F0800,                 // dcl_2d s0
            0x03000042, 0x800F0000, 0xB0E40000, 0xA0E40800,     // texld r0, t0, s0
            0x03000008, 0x80010001, 0x80E40000, 0xA0E40001,     // dp3 r1.x, r0, c1
            0x04000012, 0x80070002, 0xA0000000, 0x80E40000, 0x80000001, // lrp r2.xyz, c0.x, r0, r1.x
            0x02000001, 0x80080002, 0x80FF0000,                 // mov r2.w, r0.w
            0x02000001, 0x800F0800, 0x80E40002,                 // mov oC0, r2
            0x0000FFFF                                          // end
        };

        private static PixelShader s_shader;

        public GrayscaleEffect()
        {
            PixelShader = Shader;
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(DesaturationFactorProperty);
        }

        public Brush Input
        {
            get => (Brush)GetValue(InputProperty);
            set => SetValue(InputProperty, value);
        }

        public double DesaturationFactor
        {
            get => (double)GetValue(DesaturationFactorProperty);
            set => SetValue(DesaturationFactorProperty, value);
        }

        private static PixelShader Shader
        {
            get
            {
                if (s_shader == null)
                {
                    byte[] bytes = new byte[ShaderTokens.Length * sizeof(uint)];
                    Buffer.BlockCopy(ShaderTokens, 0, bytes, 0, bytes.Length);
                    s_shader = new PixelShader();
                    s_shader.SetStreamSource(new MemoryStream(bytes));
                    s_shader.Freeze();
                }
                return s_shader;
            }
        }

        private static uint Bits(float value) => (uint)BitConverter.SingleToInt32Bits(value);
    }
}
