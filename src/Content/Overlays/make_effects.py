#!/usr/bin/env python3
"""Writes the placeholder overlay effects SnowFX, AshFX, RainFX and BubbleFX.xnb.

No .fx sources exist and mgfxc needs Wine, so each effect is written straight in
MonoGame 3.8.1's compiled effect format for OpenGL (XNB holding an MGFX v10 blob):
one technique with one pass whose pixel shader returns the texture times the colour,
plus the parameters Level.DrawTiles.cs sets, as MonoGame 3.8.1.303 EffectReader reads them.
Run: python3 make_effects.py  (writes the .xnb files beside this script)
"""
import os
import struct

# Parameters Level.DrawTiles.cs sets, in order: (name, columns); 1 = float, 2 = float2.
EFFECTS = {
    "SnowFX": [("foo", 2), ("t", 1)],
    "AshFX": [("foo", 2), ("t", 1)],
    "RainFX": [("foo", 1)],
    "BubbleFX": [("t", 1)],
}

GLSL = """#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform vec4 ps_uniforms_vec4[{count}];
vec4 ps_r0;
{defines}
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
#define ps_v0 vFrontColor
varying vec4 vTexCoord0;
#define ps_t0 vTexCoord0
#define ps_oC0 gl_FragColor

void main()
{{
	ps_r0 = texture2D(ps_s0, ps_t0.xy);
	ps_r0 = ps_r0 * ps_v0;
	ps_oC0 = ps_r0;
}}
"""

READER = ("Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework, "
          "Version=3.8.1.303, Culture=neutral, PublicKeyToken=null")


def string(s):
    data = s.encode("utf-8")
    n = len(data)
    out = bytearray()
    while n >= 0x80:
        out.append((n & 0x7F) | 0x80)
        n >>= 7
    out.append(n)
    return bytes(out) + data


def effect_key(body):
    # MonoGame's Hash.ComputeHash: FNV-1a with a final mix, 32-bit signed.
    h = 2166136261
    for b in body:
        h = ((h ^ b) * 16777619) & 0xFFFFFFFF
    for shift, add in ((13, True), (7, False), (3, True), (17, False), (5, True)):
        signed = h - (1 << 32) if h & 0x80000000 else h
        if add:
            h = (h + (h << shift)) & 0xFFFFFFFF
        else:
            h = (h ^ ((signed >> shift) & 0xFFFFFFFF)) & 0xFFFFFFFF
    return h - (1 << 32) if h & 0x80000000 else h


def parameter(cls, typ, name, rows, columns, default):
    out = struct.pack("<BB", cls, typ) + string(name) + string("")
    out += struct.pack("<iBBii", 0, rows, columns, 0, 0)
    return out + b"".join(struct.pack("<f", v) for v in default)


def mgfx(params):
    n = len(params)
    defines = "\r\n".join("#define ps_c%d ps_uniforms_vec4[%d]" % (i, i) for i in range(n))
    glsl = GLSL.format(count=n, defines=defines).replace("\n", "\r\n").encode("ascii")
    texture = n  # the Texture2D parameter comes after the game's parameters
    body = struct.pack("<i", 1) + string("ps_uniforms_vec4") + struct.pack("<hi", 16 * n, n)
    body += b"".join(struct.pack("<iH", i, 16 * i) for i in range(n))
    body += struct.pack("<i?i", 1, False, len(glsl)) + glsl
    body += struct.pack("<BBBB?", 1, 0, 0, 0, False) + string("ps_s0") + struct.pack("<B", texture)
    body += struct.pack("<BBB", 1, 0, 0)  # uses constant buffer 0; no vertex attributes
    body += struct.pack("<i", n + 1)
    for name, columns in params:
        body += parameter(0 if columns == 1 else 1, 3, name, 1, columns, [0.0] * columns)
    body += parameter(3, 7, "Texture", 0, 0, [])
    body += struct.pack("<i", 1) + string("Technique1") + struct.pack("<ii", 0, 1)
    body += string("Pass1") + struct.pack("<iii???", 0, -1, 0, False, False, False)
    return b"MGFX" + struct.pack("<BBi", 10, 0, effect_key(body)) + body + b"MGFX"


def xnb(blob):
    payload = b"\x01" + string(READER) + struct.pack("<i", 0) + b"\x00\x01"
    payload += struct.pack("<i", len(blob)) + blob
    return b"XNBd" + struct.pack("<BBi", 5, 0, 10 + len(payload)) + payload


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    for name, params in EFFECTS.items():
        with open(os.path.join(here, name + ".xnb"), "wb") as f:
            f.write(xnb(mgfx(params)))


if __name__ == "__main__":
    main()
