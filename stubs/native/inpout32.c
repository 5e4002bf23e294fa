/* Stand-in for inpout32.dll, the port I/O driver (a device, not available here), for Mono runs.
   The driver answers open; each port keeps the last value written to it. */
#include <stdint.h>

static uint16_t ports[65536];

uint32_t IsInpOutDriverOpen(void) { return 1; }
void Out32(int16_t port, int16_t data) { ports[(uint16_t)port] = (uint16_t)data; }
int16_t Inp32(int16_t port) { return (int16_t)ports[(uint16_t)port]; }
void DlPortWritePortUshort(int16_t port, uint16_t data) { ports[(uint16_t)port] = data; }
uint16_t DlPortReadPortUshort(int16_t port) { return ports[(uint16_t)port]; }
