/*
 * Stores four floats clamped into 0..1 and two unclamped ints; for example, Setup(1.5f, -0.2f,
 * 0.5f, 2f, 3, 4) yields w1 1, w2 0, h1 0.5 and h2 1.
 */
using UnityEngine;

public class Setup
{
    public float w1, w2, h1, h2;
    public int es, eb;
    public Setup(float w1, float w2, float h1, float h2, int es, int eb)
    {
        this.w1 = w1;
        this.w2 = w2;
        this.h1 = h1;
        this.h2 = h2;
        this.es = es;
        this.eb = eb;

        if(w1 < 0){ this.w1 = 0; }
        if(w1 > 1){ this.w1 = 1; }
        
        if(w2 < 0){ this.w2 = 0; }
        if(w2 > 1){ this.w2 = 1; }
        
        if(h1 < 0){ this.h1 = 0; }
        if(h1 > 1){ this.h1 = 1; }
        
        if(h2 < 0){ this.h2 = 0; }
        if(h2 > 1){ this.h2 = 1; }
    }
}
